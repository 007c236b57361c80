// Stand-in for DevExpress.XtraSpellChecker (part of a commercial WinForms suite that no registry
// here serves): only the members the code calls.
using System.Globalization;

namespace DevExpress.XtraSpellChecker
{
    public class SpellCheckerOpenOfficeDictionary
    {
        public string DictionaryPath { get; set; }
        public string GrammarPath { get; set; }
        public CultureInfo Culture { get; set; }
    }
}
