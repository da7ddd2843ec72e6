/*
 * After trimming, accepts text matching the pattern's local part, an @, one or more dot-ended
 * labels and a final label of two to four characters.
 */
using System.Text.RegularExpressions;

namespace RenteVik.Utilities
{
    class Validations
    {    
        public static bool IsValidEmailAddress(string strinput)
        {
            strinput = strinput.Trim();
            if (string.IsNullOrEmpty(strinput))
            {
                return false;
            }

            var regex = new Regex(
                @"^[\w-\.]+@([\w-]+\.)+[\w-]{2,4}$");

            return regex.IsMatch(strinput);
        }
    }
}
