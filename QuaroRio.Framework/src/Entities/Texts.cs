/*
 * Text node that writes one string to every attached text component and fills numbered ^n
 * placeholders in a stored template.
 */
using TMPro;
using UnityEngine;

namespace QuaroRio.Entities {
	public class Texts : Node {
		[Header("Text parameters")]
		[TextArea] public string parameter;
		public void SetValue(string value) {
			if (GetComponents().text) {
				GetComponents().text.text = value;
			}
			if (GetComponents().textMesh) {
				GetComponents().textMesh.text = value;
			}
			if (GetComponent<TextMeshPro>()) {
				GetComponent<TextMeshPro>().text = value;
			}
			if (GetComponent<TextMeshProUGUI>()) {
				GetComponent<TextMeshProUGUI>().text = value;
			}
		}
		/// <summary>
		/// Stores the string as the template and shows it unchanged.
		/// </summary>
		public void SetText(string parameter) {
			SetValue(this.parameter = parameter);
		}
		/// <summary>
		/// Replaces ^1 with the first argument, ^2 with the second, and so on, leaving the stored
		/// template itself unchanged; "Level ^1/^2" with (3, 10) shows "Level 3/10".
		/// </summary>
		public void SetData(params int[] parameters) {
			var value = parameter;
			for (var i = 1; i < parameters.Length + 1; i++) {
				value = value.Replace("^" + i, parameters[i - 1].ToString());
			}
			SetValue(value);
		}
		public void SetData(params string[] parameters) {
			var value = parameter;
			for (var i = 1; i < parameters.Length + 1; i++) {
				value = value.Replace("^" + i, parameters[i - 1]);
			}
			SetValue(value);
		}
	}
}
