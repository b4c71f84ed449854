using UnityEngine;

namespace QuaroRio.Application.Popups
{
    /// <summary>
    /// The present's coins: values holds the amount for each present type.
    /// </summary>
    public class CurrencyPresent : CurrencyPromotion
    {
        public enum Type
        {
            FIRST
        }

        [Header("CurrencyPresent settings")]
        public int[] values = { 100 };

        public virtual void Show(Type type)
        {
            Show(values[(int)type]);
        }
    }
}
