using System.Collections;
using System.IO;
using System.Reflection;
using System.Resources;

namespace UI.Core.Resources
{
    public static class ResourceValidator
    {
        /// <summary>
        /// True when the path, such as "Images/logo.png", is a resource of the "Brand" assembly;
        /// false for an empty path or when that assembly is not there.
        /// </summary>
        public static bool ResourceExists(string resourcePath)
        {
            if (string.IsNullOrEmpty(resourcePath))
            {
                return false;
            }

            Assembly brand;
            try
            {
                brand = Assembly.Load("Brand");
            }
            catch (FileNotFoundException)
            {
                return false;
            }

            // WPF keeps the resources of an assembly in "<name>.g.resources", keyed by the
            // lower-case path.
            using (var stream = brand.GetManifestResourceStream("Brand.g.resources"))
            {
                if (stream == null)
                {
                    return false;
                }

                var key = resourcePath.Replace('\\', '/').ToLowerInvariant();
                using (var reader = new ResourceReader(stream))
                {
                    foreach (DictionaryEntry entry in reader)
                    {
                        if ((string)entry.Key == key)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }
    }
}
