using System;
using System.Linq;
using System.Reflection;

namespace RalmeVia.Utils.Helpers
{
    /// <summary>
    /// Sums for the form calculations. The object sums add up an object's public decimal (or double)
    /// properties, leaving out Total, the property the callers store the sum in.
    /// </summary>
    public class MathHelper : IMathHelper
    {
        public double GetSumOfDoubles(object obj, double result = 0)
        {
            return result + Amounts(obj, typeof(double)).Sum(p => (double)p.GetValue(obj, null));
        }

        public decimal GetSumOfDecimals(object obj, decimal result = 0)
        {
            return result + Amounts(obj, typeof(decimal)).Sum(p => (decimal)p.GetValue(obj, null));
        }

        public double GetSum(params double[] numbers)
        {
            return numbers.Sum();
        }

        public decimal GetSum(params decimal[] numbers)
        {
            return numbers.Sum();
        }

        /// <summary>
        /// The angle, in degrees, between the adjacent side and the hypotenuse of a right triangle.
        /// </summary>
        public double GetHypotenuseAngle(double opposite, double adjacent)
        {
            return Math.Atan2(opposite, adjacent) * 180 / Math.PI;
        }

        private static PropertyInfo[] Amounts(object obj, Type type)
        {
            if (obj == null)
                return new PropertyInfo[0];
            return obj.GetType()
                      .GetProperties(BindingFlags.Public | BindingFlags.Instance)
                      .Where(p => p.PropertyType == type && p.CanRead && p.GetIndexParameters().Length == 0 && p.Name != "Total")
                      .ToArray();
        }
    }
}
