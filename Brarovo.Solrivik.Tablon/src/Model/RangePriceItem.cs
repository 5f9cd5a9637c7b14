/*
 * Holds the state of a price range slider: Minimum and Maximum are the bounds from the service,
 * and CurrentMinimum and CurrentMaximum are the values the user chose.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Tablon.Service.Model;

namespace Brarovo.Solrivik.Tablon.Model
{
    public class RangePriceItem : ObservableObject, ICleanable
    {
        private double minimum;
        private double maximum;
        private double currentMinimum;
        private double currentMaximum;

        public double Minimum { get => minimum; set => SetProperty(ref minimum, value, nameof(Minimum)); }
        public double Maximum { get => maximum; set => SetProperty(ref maximum, value, nameof(Maximum)); }
        public double CurrentMinimum { get => currentMinimum; set => SetProperty(ref currentMinimum, value, nameof(CurrentMinimum)); }
        public double CurrentMaximum { get => currentMaximum; set => SetProperty(ref currentMaximum, value, nameof(CurrentMaximum)); }
        /// <summary>
        /// Compares truncated bounds, so 99.2 and 99.8 both give 99 and there is no range.
        /// </summary>
        public bool WithoutRange => (int)Minimum == (int)Maximum;

        public RangePriceItem()
        {
        }

        public RangePriceItem(RangePrice rangePrice)
        {
            // A null or empty range leaves all four values at zero.
            if (rangePrice == null || !rangePrice.ContainsRangePrice)
            {
                return;
            }

            Minimum = rangePrice.MinimumPrice.GetValueOrDefault();
            Maximum = rangePrice.MaximumPrice.GetValueOrDefault();

            CurrentMinimum = Minimum;
            CurrentMaximum = Maximum;
        }

        public void Clean()
        {
            CurrentMinimum = Minimum;
            CurrentMaximum = Maximum;
        }


        /// <summary>
        /// Compares truncated values, so moving a bound from 500.4 to 500.9 doesn't count as a
        /// change.
        /// </summary>
        public bool HasBeenModified()
        {
            return (int)CurrentMaximum != (int)Maximum || (int)CurrentMinimum != (int)Minimum;
        }
    }
}
