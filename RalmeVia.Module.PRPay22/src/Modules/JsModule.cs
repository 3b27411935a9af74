/*
 * Serves one JavaScript response built from scripts tied to this module's assembly. A GET to the
 * root of the configured script route passes the assembly and a fixed list of script names to
 * JsMinifier.Run, then streams the returned bytes as application/javascript. The Last-Modified and
 * ETag headers both come from the assembly file's last write time, so they change only when that
 * file is rewritten.
 */
using System.Collections.Generic;
using System.IO;
using Nancy;
using RalmeVia.Config;
using RalmeVia.Utils.Web;

namespace RalmeVia.Module.PRPay22.Modules {
    public class JsModule : NancyModule {
        /// <summary>
        /// The base path from RoutesConfig.Instance.Js prefixes every route in this module, so "/"
        /// below answers at that configured path itself and not at the site root.
        /// </summary>
        public JsModule() : base(RoutesConfig.Instance.Js) {
            
            // A new Response, with its headers, is built on every request. Last-Modified is the
            // UTC write time in the "R" (RFC 1123) format, and ETag is that same UTC time as a
            // decimal tick count, so the two headers describe the same instant in two forms.
            Get["/"] = _ => new Response {
                ContentType = "application/javascript",
                Contents = stream => {
                    // Contents is a callback that Nancy invokes when it writes the body, so
                    // JsMinifier.Run is called once per request, not once at startup. The names
                    // are passed in the order listed, and a script whose name is missing here is
                    // never passed to it.
                    var bytes = JsMinifier.Run(GetType().Assembly, new[] {
                        "prpay17.js",
                        "enterprise_number_filter.js", 
                        "phone_filter.js",
                        "social_security_filter.js",
                        "string_filter.js",
                        "zipcode_filter.js",
                        "my_date_filter.js",
                        "preparer_filter.js",
                        "application_svr.js",
                        "codes_cfse_svr.js",
                        "codes_industrial_svr.js",
                        "codes_municipal_svr.js",
                        "codes_naics_svr.js",
                        "companies_svr.js",
                        "quarter_lock_svr.js",
                        "unlock_reason_ctrl.js",
                        "contractors_svr.js",
                        "employees_svr.js",
                        "paging_srv.js",
                        "payments_svr.js",
                        "payrolls_svr.js",
                        "preparers_svr.js",
                        "math_svr.js",
                        "address.js",
                        "address_svr.js",
                        "form_carousel.js",
                        "date_input.js",
                        "main_app_ctrl.js",
                        "home_ctrl.js",
                        "header_ctrl.js",
                        "footer_ctrl.js",
                        "initial_menu_ctrl.js",
                        "setup_system_setup_ctrl.js",
                        "setup_preparer_ctrl.js",
                        "setup_payroll_preferences_ctrl.js",
                        "setup_cover_letter_ctrl.js",
                        "help_about_ctrl.js",
                        "help_prpay_help_ctrl.js",
                        "help_prpay_help_online_ctrl.js",
                        "help_readme_file_ctrl.js",
                        "help_tech_support_view_ctrl.js",
                        "data_management_backup_and_restore_ctrl.js",
                        "data_management_export_ctrl.js",
                        "data_management_import_ctrl.js",
                        "data_management_purge_data_ctrl.js",
                        "companies_ctrl.js",
                        "company_ctrl.js",
                        "company_general_information_ctrl.js",
                        "company_contact_list_ctrl.js",
                        "company_quarterly_annual_information_ctrl.js",
                        "company_preferences_ctrl.js",
                        "employees_ctrl.js",
                        "employee_new_ctrl.js",
                        "payrolls_ctrl.js",
                        "payroll_values_ctrl.js",
                        "payroll_new_ctrl.js",
                        "contractors_ctrl.js",
                        "contractor_new_ctrl.js",
                        "payments_ctrl.js",
                        "payment_list_ctrl.js",
                        "i480_6ab_ctrl.js",
                        "i480_6ab_buttons_ctrl.js",
                        "i480_6c_ctrl.js",
                        "i480_6d_ctrl.js",
                        "payment480_6b_1_ctrl.js",
                        "payment480_6b_1_part_1_ctrl.js",
                        "payment480_6b_1_part_2_ctrl.js",
                        "payment480_30_ctrl.js",
                        "data_reports_ctrl.js",
                        "reportsOverview_ctrl.js",
                        "annual_reports_w2_ctrl.js",
                        "w2_companyinfo.js",
                        "w2_companyinfo_buttons.js",
                        "w2_preview.js",
                        "w2_controlnumbers.js",
                        "w2_print.js"
                    });
                    
                    // The whole byte array is written in a single call; nothing is buffered, split
                    // or compressed here.
                    stream.Write(bytes, 0, bytes.Length);
                },
                Headers = new Dictionary<string, string>() {
                    {"Last-Modified", new FileInfo(GetType().Assembly.Location).LastWriteTime.ToUniversalTime().ToString("R")},
                    {"ETag", new FileInfo(GetType().Assembly.Location).LastWriteTime.ToUniversalTime().Ticks.ToString()}
                }
            };
        }
    }
}
