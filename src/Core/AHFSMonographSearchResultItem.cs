/*
 * Immutable pair of a result string and the AHFSMonographSection it is tied to; only code in this
 * assembly can create one, and both values are fixed at construction.
 */
using BrimeDex.APIShared;

namespace BrimeDex.DIF4.Core
{
	public sealed class AHFSMonographSearchResultItem
    {
        string itemText;
        AHFSMonographSection itemSection;

        internal AHFSMonographSearchResultItem(string itemText, AHFSMonographSection  itemSection)
        {
            this.itemText = itemText;
            this.itemSection = itemSection;
        }


        public string ResultString
        {
            get { return itemText; }
        }

        public AHFSMonographSection Section
        {
            get { return itemSection; }
        }

    }
}
