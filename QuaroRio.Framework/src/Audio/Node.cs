/*
 * Audio node that, once started, passes itself and the parent assigned in the inspector to
 * Node_Misc.SetParent.
 */
namespace QuaroRio.Audio {
	public class Node : QuaroRio.Node {
		[UnityEngine.Header("References")]
		public QuaroRio.Node parent;
		protected override void OnStart() {
			base.OnStart();
			Node_Misc.SetParent(this, parent, false);
		}
	}
}
