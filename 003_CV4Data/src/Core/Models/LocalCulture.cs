/*
 * Holds three plain strings, Culture, CultureUi and Name, and has no logic.
 */
namespace CV4.Core.Models
{
    public class LocalCulture
    {
        public string Culture { get; set; }
        public string CultureUi { get; set; }
        public string Name { get; set; }
    }
}
