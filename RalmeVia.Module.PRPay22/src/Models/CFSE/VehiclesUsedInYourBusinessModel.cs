/*
 * Vehicle, driver and vehicles-used counts as integers, with payroll paid kept as text.
 */
namespace RalmeVia.Module.PRPay22.Models.CFSE
{
    public class VehiclesUsedInYourBusinessModel
    {
        public int NumberOfVehicles { get; set; }
        public int NumberOfDrivers { get; set; }
        public int VehiclesUsed { get; set; }
        public string PayrollPaid { get; set; }
    }
}
