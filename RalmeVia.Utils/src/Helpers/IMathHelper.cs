namespace RalmeVia.Utils.Helpers
{
    public interface IMathHelper
    {
        /// <summary>
        /// The result argument is a starting value that the sum is added to.
        /// </summary>
        double GetSumOfDoubles(object obj, double result = 0);

        decimal GetSumOfDecimals(object obj, decimal result = 0);

        double GetSum(params double[] numbers);

        decimal GetSum(params decimal[] numbers);

        double GetHypotenuseAngle(double opposite, double adjacent);
    }
}
