/*
 * Serializable holder pairing a withholding percentage with a withholding base amount.
 */
using System;
using RalmeVia.Module.PRPay16.Data.Enums;

namespace RalmeVia.Module.PRPay17.Data.Entities
{
    [Serializable]
    public class AppPayment
    {

        public decimal WithholdingPercentage { get; set; }
        public decimal WithholdingBase { get; set; }        

    }

}
