/*
 * Holds one user's account fields and tokens and saves them with XmlSerializer, which writes the
 * public read-write properties. Every setter goes through Set, which stores the value and then
 * calls each attached observer with this user, even when the value has not changed. LoadUser
 * returns a fresh User for a missing file, so it never returns null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace PelroDor.Accounts
{
    /// <summary>
    /// The signed-in user's account data, saved as XML. Every change is told to the observers.
    /// </summary>
    public class User : IUserData
    {
        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(User));
        private readonly List<IUserDataObserver> observers = new List<IUserDataObserver>();

        private string username;
        private string email;
        private string fullName;
        private string accessToken;
        private string idToken;
        private string refreshToken;
        private DateTime accessTokenExpiry;
        private UserState currentState;

        public string Username { get { return username; } set { Set(ref username, value); } }
        public string Email { get { return email; } set { Set(ref email, value); } }
        public string FullName { get { return fullName; } set { Set(ref fullName, value); } }
        public string AccessToken { get { return accessToken; } set { Set(ref accessToken, value); } }
        public string IDToken { get { return idToken; } set { Set(ref idToken, value); } }
        public string RefreshToken { get { return refreshToken; } set { Set(ref refreshToken, value); } }
        public DateTime AccessTokenExpiry { get { return accessTokenExpiry; } set { Set(ref accessTokenExpiry, value); } }
        public UserState CurrentState { get { return currentState; } set { Set(ref currentState, value); } }

        public void Attach(IUserDataObserver observer)
        {
            // Observers are not saved, so a loaded user starts with none and the setters run
            // during deserialization notify nobody. One observer attached twice is called twice.
            observers.Add(observer);
        }

        /// <summary>
        /// Reads the user saved at path; a missing file gives a new, signed-out user.
        /// </summary>
        public static User LoadUser(string path)
        {
            if (!File.Exists(path))
            {
                return new User();
            }
            // DTD processing is refused and no resolver is set, so the file cannot pull in
            // external entities.
            var settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
            using (TextReader text = File.OpenText(path))
            using (XmlReader reader = XmlReader.Create(text, settings))
            {
                return (User)serializer.Deserialize(reader);
            }
        }

        public void SaveUser(string path)
        {
            // File.CreateText replaces any earlier file at path.
            using (TextWriter writer = File.CreateText(path))
            {
                serializer.Serialize(writer, this);
            }
        }

        private void Set<T>(ref T field, T value)
        {
            field = value;
            // Looping over a copy lets an observer attach another during the call without breaking
            // the loop. The new observer is first called on the next change.
            foreach (IUserDataObserver observer in observers.ToArray())
            {
                observer.NotifyUserDataChanged(this);
            }
        }
    }
}
