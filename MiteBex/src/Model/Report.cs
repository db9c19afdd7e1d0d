/*
 * Named report entry tied to a template; Task holds a list of these.
 */
namespace MiteBex.Model
{
    public class Report
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int TemplateId { get; set; }
    }
}
