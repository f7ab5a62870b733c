/*
 * Loads an embedded resource from the running assembly into a byte array, used for the extension
 * icons.
 */
using System.IO;
using System.Reflection;

namespace RetrieveConfigValue
{
    class IconHelper
    {
 
        public static byte[] GetResourceBytes(string resourceName)
        {
            byte[] contents = null;
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
            {
                // The buffer is sized from the stream length.
                contents = new byte[(int)stream.Length];
                stream.Read(contents, 0, (int)stream.Length);
            }
            return contents;
        }

    }
}
