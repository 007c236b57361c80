/*
 * Static helpers for the data layer. They cover folder and file-name constants for patient and
 * consultation photos and templates, random numbers and strings, building photo file names,
 * turning an image blob into an Image through a temp file, fixed theme and Spanish-culture lists,
 * picture-extension checks, age calculation from a birth date, and detection of placeholder dates.
 * FotoGenerateFileName combines the patient id, today's short date and RandomNumber.
 * ConvertByteToImage asks a new Security instance for the application path to find its Temp
 * folder. Random strings draw from one lazily created Random shared by all calls, while
 * RandomNumber builds a new clock-seeded Random on every call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using CV4.Core;
using CV4.Core.Models;

namespace CV4.Data
{
    public class Functions
    {
        public static int UpdateSoftwareCacheIntervalDays
        {
            get { return 14; }
        }

        public static string ConstFotoFolder
        {
            get { return @"Fotos\Pacientes\"; }
        }

        /// <summary>
        /// Set once in the static constructor and read-only to other classes, like ConstTemplates
        /// and DefaultDate.
        /// </summary>
        public static string ConstFotografiaFolder { get; private set; }

        public static string ConstTemplates { get; private set; }

        public static string ConstFileNameFotoNotFound
        {
            get { return @"Foto_NotFound.jpg"; }
        }

        /// <summary>
        /// Placeholder birth-date text; AgeGetAgeYear converts it with Convert.ToDateTime on each
        /// call, so the parse uses the current culture's date and AM/PM rules.
        /// </summary>
        public static string DefaultDate { get; private set; }

        /// <summary>
        /// Runs once before any static member is used, so these three values are in place before
        /// any helper reads them.
        /// </summary>
        static Functions()
        {
            DefaultDate = "01/01/1900 12:00:00 AM";
            ConstTemplates = @"Templates\";
            ConstFotografiaFolder = @"Fotos\Consultas\";
        }

        private static Random _randomGen;

        private static Random RandomGen
        {
            // Created on first access and then reused, so consecutive GetRandomChar calls continue
            // one sequence instead of reseeding.
            get { return _randomGen ?? (_randomGen = new Random()); }
        }


        //======================================================================
        //======================================================================
        //Metodo que remplaza aquellos caracteres que contengan la ' y -- que 
        //ingresaron los usuarios para evitar el SQL Injection, no guarda la 
        //comilla simple y Guion y los elimina de la cadena
        public static string RemoveSpecialCharacters(string theString)
        {
            // Null input yields an empty string rather than an exception.
            if (theString == null)
            {
                return string.Empty;
            }
            // Single quotes go first, then each pair of hyphens. For example, "O'Brien -- x"
            // becomes "OBrien  x", and a run of three hyphens leaves one "-".
            theString = theString.Replace("'", "");
            theString = theString.Replace("--", "");
            return theString;
        }


        //======================================================================
        //======================================================================
        private static int RandomNumberGenerateSeed()
        {
            // The seed is the millisecond squared times the second, plus the hour. For example, at
            // hour 14, second 5 and millisecond 200 it is 200*200*5+14 = 200014. At most it is
            // 999*999*59+23, which fits in an int. When the second or millisecond is 0, the seed
            // is just the hour.
            DateTime now = DateTime.Now;
            int iMilliSecond = now.Millisecond;
            int iSecond = now.Second;
            int iMillisecond = now.Millisecond;
            int iHour = now.Hour;
            int iSeed = iMilliSecond * iSecond * iMillisecond + iHour;
            return iSeed;
        }

        //======================================================================
        //======================================================================
        public static int RandomNumber(int minValue, int maxValue)
        {
            int intSeed = RandomNumberGenerateSeed();
            // A new Random is built on every call, so two calls that see the same hour, second and
            // millisecond get the same seed and therefore return the same number.
            Random randomGen = new Random(intSeed);
            // Next excludes maxValue, so RandomNumber(10000, 99999) gives 10000..99998. It throws
            // ArgumentOutOfRangeException when minValue is greater than maxValue.
            int randomNum = randomGen.Next(minValue, maxValue);
            return randomNum;
        }

        //======================================================================
        //======================================================================
        //Generar un nombre aleatorio (ej CDSE15454555) el nombre de la imagen
        public static string GetRandomString(int length, bool includeSpecialCharacters, bool includeNumbers)
        {
            string retStr = string.Empty;
            // Builds the string one character at a time; a length of zero or less returns an empty
            // string.
            for (int i = 1; i <= length; i++)
            {
                retStr += GetRandomChar(includeSpecialCharacters, includeNumbers).ToString();
            }
            return retStr;
        }

        //======================================================================
        //======================================================================
        private static char GetRandomChar(bool includeSpecialCharacters, bool includeNumbers)
        {
            bool blnContinue = true;
            int intAscii = 0;
            // Next(33, 122) returns codes 33..121, so no branch can produce 'z' (122) or anything
            // above it.
            if (includeNumbers && includeSpecialCharacters)
            {
                intAscii = RandomGen.Next(33, 122);
            }
            else
            {
                if (includeNumbers)
                {
                    while (blnContinue)
                    {
                        intAscii = RandomGen.Next(48, 122);
                        // Codes 58..64 (':' to '@') are drawn again. This leaves digits, uppercase
                        // letters, '[' to '`' and lowercase letters up to 'y'.
                        blnContinue = ((intAscii >= 58) && (intAscii <= 64));
                    }
                }
                else
                {
                    if (includeSpecialCharacters)
                    {
                        while (blnContinue)
                        {
                            intAscii = RandomGen.Next(33, 122);
                            // Digits 48..57 are drawn again, keeping punctuation and letters.
                            blnContinue = ((intAscii >= 48) && (intAscii <= 57));
                        }
                    }
                    else
                    {
                        while (blnContinue)
                        {
                            intAscii = RandomGen.Next(65, 122);
                            // Codes 91..96 ('[' to '`') are drawn again, leaving only A..Z and
                            // a..y.
                            blnContinue = ((intAscii >= 91) && (intAscii <= 96));
                        }
                    }
                }
            }
            // Every code here is below 128, so ConvertFromUtf32 returns a one-character string and
            // Convert.ToChar takes that character.
            return Convert.ToChar(char.ConvertFromUtf32(intAscii));
        }

        //======================================================================
        //======================================================================
        public static string FotoGenerateFileName(int pacienteId, string fileExtension)
        {
            // For patient 42 and ".jpg" the result is "42_", then the date digits, then "_", then
            // a five-digit number, then ".jpg". Only '/' is removed, so a culture whose short date
            // uses '-' or '.' keeps those separators in the name.
            var fileName = Convert.ToString(pacienteId) + "_";
            fileName += DateTime.Today.ToShortDateString().Replace("/", "") + "_";
            fileName += RandomNumber(10000, 99999);
            // The extension is appended as given, so callers pass it with its leading dot.
            fileName += fileExtension;

            return fileName;
        }

        //======================================================================
        //======================================================================
        //Convertir una imagen de bytes to Image
        public static Image ConvertByteToImage(byte[] blob)
        {
            // The file name is the first four bytes of a new Guid read as an int and made positive
            // when negative, so each call aims at a new .jpg name in the Temp folder.
            Guid uniqueId = Guid.NewGuid();
            byte[] bytearray = uniqueId.ToByteArray();
            int uniqueLength = BitConverter.ToInt32(bytearray, 0);
            if (uniqueLength < 0)
            {
                uniqueLength = uniqueLength * -1;
            }

            var security = new Security();
            // GetApplicationPath follows the configured work mode, so in network mode the Temp
            // folder lies under the server's shared folder.
            var path = string.Format("{0}Temp\\", security.GetApplicationPath());

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            var fileName = string.Format("{0}{1}.jpg", path, uniqueLength);

            // FileMode.CreateNew throws IOException if a file with that name already exists. A
            // null blob throws on blob.Length below.
            FileStream newFile = File.Open(fileName, FileMode.CreateNew, FileAccess.ReadWrite, FileShare.ReadWrite);
            newFile.Write(blob, 0, blob.Length);
            // Image.FromStream reads from the same stream just written. System.Drawing needs a
            // stream-backed Image's stream to remain open while the Image is used, and this method
            // does not close it.
            Image image = Image.FromStream(newFile);

            return image;
        }

        //======================================================================
        //======================================================================
        public static List<string> GetThemeList()
        {
            var themeList = new List<string>
                                {
                                    "The Asphalt World",
                                    "Black",
                                    "Blue",
                                    "iMaginary",
                                    "Caramel",
                                    "Money Twins",
                                    "McSkin",
                                    "Seven",
                                    "Office 2007 Blue",
                                    "Office 2007 Pink",
                                    "Office 2007 Black",
                                    "Office 2007 Green"
                                };

            // Sorted with the current culture's comparer, so callers get alphabetical order rather
            // than the order written above.
            themeList.Sort();

            return themeList;
        }

        //======================================================================
        //======================================================================
        public static List<LocalCulture> GetLocalizationList()
        {
            // Each entry uses the same code for Culture and CultureUi. A new list is built on
            // every call, so callers may change it freely.
            List<LocalCulture> localizationList = new List<LocalCulture>
                                                      {
                                                          new LocalCulture {Culture = "es-MX", CultureUi = "es-MX", Name = "México"},
                                                          new LocalCulture {Culture = "es-AR", CultureUi = "es-AR", Name = "Argentina"},
                                                          new LocalCulture {Culture = "es-CL", CultureUi = "es-CL", Name = "Chile"},
                                                          new LocalCulture {Culture = "es-CO", CultureUi = "es-CO", Name = "Colombia"},
                                                          new LocalCulture {Culture = "es-CR", CultureUi = "es-CR", Name = "Costa Rica"},
                                                          new LocalCulture {Culture = "es-EC", CultureUi = "es-EC", Name = "Ecuador"},
                                                          new LocalCulture {Culture = "es-PA", CultureUi = "es-PA", Name = "Panama"},
                                                          new LocalCulture {Culture = "es-PY", CultureUi = "es-PY", Name = "Paraguay"},
                                                          new LocalCulture {Culture = "es-PE", CultureUi = "es-PE", Name = "Peru"},
                                                          new LocalCulture {Culture = "es-PR", CultureUi = "es-PR", Name = "Puerto Rico"},
                                                          new LocalCulture {Culture = "es-DO", CultureUi = "es-DO", Name = "Republica Dominicana"}
                                                      };

            return localizationList;
        }

        //======================================================================
        //======================================================================
        public static bool PictureHasValidFormat(string extension)
        {
            // Null or empty returns false.
            if (string.IsNullOrEmpty(extension))
            {
                return false;
            }

            // Matching ignores case and requires the leading dot. For example, ".PNG" passes but
            // "png" and ".jpeg" do not.
            var ext = extension.ToLower();
            var formats = new List<string> { ".jpg", ".png", ".bmp", ".gif" };

            return formats.Contains(ext);
        }

        //======================================================================
        //======================================================================
        public static string AgeGetAge(DateTime startDate)
        {
            // Counts whole years first, then whole months since the last anniversary. Example:
            // born on day 20 of month 10, and today is day 5 of month 3, five years later. The
            // years count starts at 5 and drops to 4 because the anniversary is still ahead. That
            // anniversary fell in the previous year, so months = 12-10+3 = 5. Day 20 of month 3 is
            // still ahead, so months drops to 4.
            DateTime currentDate = DateTime.Now;

            int years = currentDate.Year - startDate.Year;

            // The years != 0 guard makes a start date later in the current year give 0 rather than
            // -1.
            if (currentDate < startDate.AddYears(years) && years != 0)
            {
                years--;
            }
            startDate = startDate.AddYears(years);

            int months;

            if (startDate.Year == currentDate.Year)
            {
                months = currentDate.Month - startDate.Month;
            }
            else
            {
                months = 12 - startDate.Month + currentDate.Month;
            }
            // The months != 0 guard likewise stops the month count from going below zero when the
            // anniversary falls later in the current month.
            if (currentDate < startDate.AddMonths(months) && months != 0)
            {
                months--;
            }
            startDate.AddMonths(months);

            // Returns Spanish text with a trailing space, for example "4 años 4 meses ".
            return String.Format("{0} años {1} meses ", years, months);
        }

        //======================================================================
        //======================================================================
        //Obtiene la edad en años de una paciente por medio de su fecha de nacimiento
        public static int AgeGetAgeYear(DateTime startDate)
        {
            // The placeholder date returns -1, so callers can tell an unknown birth date from an
            // age of zero.
            if (startDate == Convert.ToDateTime(DefaultDate))
            {
                return -1;
            }

            DateTime currentDate = DateTime.Now;

            int years = currentDate.Year - startDate.Year;

            if (currentDate < startDate.AddYears(years) && years != 0)
            {
                years--;
            }
            startDate = startDate.AddYears(years);

            int months;

            if (startDate.Year == currentDate.Year)
            {
                months = currentDate.Month - startDate.Month;
            }
            else
            {
                months = 12 - startDate.Month + currentDate.Month;
            }
            if (currentDate < startDate.AddMonths(months) && months != 0)
            {
                months--;
            }
            startDate.AddMonths(months);

            // Only the whole-year count is returned, using the same year rule as AgeGetAge.
            return years;
        }

        //======================================================================
        //======================================================================
        public static bool IsDefaultDate(DateTime date)
        {
            // Treats two placeholder days as default: year 1 (DateTime.MinValue's day) and the
            // 1900 date matching DefaultDate. Each literal is parsed with the current culture. If
            // that parse throws, the catch compares the culture's short-date text instead.
            try
            {
                // CompareTo compares ticks, so on this path the time must also be exactly
                // midnight.
                if (date.CompareTo(DateTime.Parse("01/01/0001 12:00:00 a.m.")) == 0)
                {
                    return true;
                }
            }
            catch
            {
                // This fallback ignores the time and matches only when the culture's short date
                // renders as "01/01/0001".
                if (date.ToShortDateString() == "01/01/0001")
                {
                    return true;
                }
            }

            try
            {
                if (date.CompareTo(DateTime.Parse("01/01/1900 12:00:00 AM")) == 0)
                {
                    return true;
                }
            }
            catch
            {
                // Same fallback for the 1900 placeholder, comparing the culture's short-date text
                // with "01/01/1900".
                if (date.ToShortDateString() == "01/01/1900")
                {
                    return true;
                }
            }
            // Any other date, and a placeholder day with a non-midnight time on the parse path,
            // returns false.
            return false;
        }
    }
}
