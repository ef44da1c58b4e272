/*
 * Checks whether a string has the form of an e-mail address. The domain is first converted to its
 * ASCII form with IdnMapping, then the whole address is matched against a pattern.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace SoulcraftArena.Helpers
{
    public class RegexHelper
    {
        /// <summary>
        /// DomainMapper sets this during the Replace call in IsValidEmail, which resets it first,
        /// so one instance should not check two addresses at once.
        /// </summary>
        bool invalidEmail;

        public bool IsValidEmail(string email)
        {
            invalidEmail = false;
            if (String.IsNullOrEmpty(email))
            {
                return false;
            }

            // Use IdnMapping class to convert Unicode domain names.
            email = Regex.Replace(email, @"(@)(.+)$", this.DomainMapper);

            if (invalidEmail)
            {
                return false;
            }

            // Return true if email is in valid e-mail format.
            return Regex.IsMatch(email,
                   @"^(?("")(""[^""]+?""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))" +
                   @"(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9]{2,17}))$",
            RegexOptions.IgnoreCase);
        }

        string DomainMapper(Match match)
        {
            IdnMapping idn = new IdnMapping();
            string domainName = match.Groups[2].Value.Trim();

            try
            {
                domainName = idn.GetAscii(domainName);
            }
            catch (ArgumentException)
            {
                invalidEmail = true;
            }
            // Groups 1 and 2 hold the "@" and the trimmed domain. When GetAscii rejects the
            // domain, it is returned unconverted and the flag is raised.
            return match.Groups[1].Value + domainName;
        }
    }
}
