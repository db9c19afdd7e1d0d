/*
 * Holds an id and text pair for a spinner, displaying Text and comparing items by Id.
 */
namespace JalsaBex.AppCode
{
    public class SpinnerItem
    {
        public string Id;
        public string Text;

        public SpinnerItem()
        {
        }

        public SpinnerItem(string id, string text)
        {
            Id = id;
            Text = text;
        }

        public override string ToString()
        {
            return Text;
        }

        public override bool Equals(object obj)
        {
            // Equality requires the exact SpinnerItem type and an equal Id, so two items with null
            // Ids are equal.
            if (obj != null && obj.GetType() == typeof(SpinnerItem) && ((SpinnerItem)obj).Id == this.Id)
                return true;

            return false;
        }

        public override int GetHashCode()
        {
            // The hash follows Id so that equal items hash alike; a null Id hashes to 0.
            return Id != null ? Id.GetHashCode() : 0;
        }
    }
}
