/*
 * Carries one I480_30 informative payment with its pay date, business unit, reference number,
 * contractor and company ids and a lock flag, and holds data only.
 */
namespace RalmeVia.Module.PRPay22.Infrastructure.Calculations {
    internal class PaymentI480_30Model {
        public System.DateTime PayDate {
            get;
            set;
        }

        public string BusinessUnit {
            get;
            set;
        }

        public RalmeVia.Module.PRPay22.Data.Entities.PaymentTypes.I480_30 I480_30 {
            get;
            set;
        }

        public string ReferenceNo {
            get;
            set;
        }

        public string ContractorId {
            get;
            set;
        }

        public string CompanyId {
            get;
            set;
        }

        public bool IsLocked {
            get;
            set;
        }
    }
}
