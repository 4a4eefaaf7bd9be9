/*
 * Holds the host, port, user name and password of an SSH connection as a serializable object, and
 * renders all of it except the password as text.
 */
using System;

namespace NetAnalyzer.Unitls
{
    [Serializable]
    public class SSHRemoteData
    {
        public string Host { get; set; }
        public int Port { get; set; }
        public string User { get; set; }
        public string Password { get; set; }

        public override string ToString()
        {
            return $@"SSH
Host: {Host}
Port{Port.ToString()}
User: {User}";
        }
    }
}
