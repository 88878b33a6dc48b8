/*
 * Holds a serializable contact record (email, name, last name and faction) and a string extension
 * that loosely checks an address, requiring at least one '@' and a dot somewhere after the last
 * '@'.
 */
using System;

namespace Evdarel.Mail
{
    [Serializable]
    public struct MailData
    {
        public string Email;
        public string Name;
        public string LastName;
        public string Faction;
        public MailData(string email , string name, string lastName, string faction )
        {
            Email = email;
            Name = name;
            LastName = lastName;
            Faction = faction;
        }
    }

    public static class MailParseExtension
    {
        public static bool IsCorrectMail(this string mail)
        {
            var splitMail = mail.Split('@');
            
            if(splitMail.Length <= 1)
                return false;
            
            if(!splitMail[splitMail.Length - 1].Contains("."))
                return false;
            
            return true;
        }   
    }
}
