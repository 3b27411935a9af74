/*
 * Holds one employee category with its numeric Id, Code and Description.
 */
using System;

namespace RalmeVia.Module.PRPay17.Models
{
    public class EmployeeCategoryCFSEModel {
        public Int32 Id { get; set; }

        public string Code { get; set; }
        public string Description { get; set; }
    }
}
