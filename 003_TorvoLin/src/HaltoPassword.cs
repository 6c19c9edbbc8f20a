using System.Configuration;

namespace TorvoLin
{
    /// <summary>
    /// Password of the project archives (.pys) written by export and read by import. It is taken
    /// from the "ZipPassword" application setting; without it the archives carry no password.
    /// </summary>
    public static class HaltoPassword
    {
        public static string ZipPassword
        {
            get { return ConfigurationManager.AppSettings["ZipPassword"]; }
        }
    }
}
