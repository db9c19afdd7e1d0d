/*
 * Employee record linking a name, login credentials and an API key to a reseller through its
 * numeric id.
 */
namespace MiteBex.Model
{
    public class Employee
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int ResellerId { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string ApiKey { get; set; }
    }
}
