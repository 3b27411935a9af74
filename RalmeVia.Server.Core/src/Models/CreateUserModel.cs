/*
 * Form data for creating a user: the name, the password and its confirmation as entered.
 */
namespace RalmeVia.Server.Core.Models
{
    public class CreateUserModel
    {
        public string Username { get; set; }

        public string Password { get; set; }

        public string PasswordConfirmation { get; set; }
    }
}
