/*
 * Holds a server address, login and password, rejecting any that is null or empty, and prints only
 * the password's length.
 */
using System;

namespace DalroFen.Services
{
    public sealed class VelreniaCred
    {
        public VelreniaCred(string baseUri, string login, string password)
        {
            if (string.IsNullOrEmpty(baseUri)) throw new ArgumentException("BaseUri must be defined.");
            if (string.IsNullOrEmpty(login)) throw new ArgumentException("Login must be defined.");
            if (string.IsNullOrEmpty(password)) throw new ArgumentException("Password must be defined.");
            BaseUri = baseUri;
            Login = login;
            Password = password;
        }
        public string BaseUri { get; }
        public string Login { get; }
        public string Password { get; }

        public override string ToString()
        {
            // Only the password length is written, so this text can go into logs, as GetCred does.
            return $"Login {Login}; PasswordLength {Password?.Length}; Server {BaseUri}";
        }
    }
}
