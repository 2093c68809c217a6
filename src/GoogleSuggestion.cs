/*
 * Holds one suggestion phrase, and its text form is the phrase itself.
 */
namespace Search_service
{
    public class GoogleSuggestion
    {
        public string Phrase
        {
            get;
            set;
        }

        public override string ToString()
        {
            return this.Phrase;
        }
    }
}
