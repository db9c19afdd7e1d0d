/*
 * Plain data record for one reseller text entry, with type, sort order and color.
 */
namespace MiteBex.Model
{
    public class ResellerText
    {
        public int Id { get; set; }
        public int ResellerId { get; set; }
        public int Type { get; set; }
        public string Text { get; set; }
        public int Sort { get; set; }
		public string Color { get; set; }

        /// <summary>
        /// Displays the entry as its Text alone.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }
    }
}
