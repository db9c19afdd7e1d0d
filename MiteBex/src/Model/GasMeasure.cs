/*
 * Holds one gas reading as three pairs of a decimal value and its unit string: COValue, CO2Value
 * and CORefValue.
 */
namespace MiteBex.Model
{
    public class GasMeasure
    {
        public decimal COValue { get; set; }
        public string COUnit { get; set; }

        public decimal CO2Value { get; set; }
        public string CO2Unit { get; set; }

        public decimal CORefValue { get; set; }
        public string CORefUnit { get; set; }
    }
}
