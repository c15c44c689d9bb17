/*
 * Supplies the add-in's server addresses, local folders and fixed product traits. instance()
 * creates one EnterpriseProduct on first use and keeps it, so all static helpers and callers share
 * that object. Every URL method builds on getBaseUrl, which rereads the config file on each call.
 * Local paths build on the fixed appDir.
 */
using System.Configuration;
using System.IO;

namespace XJPowerPoint
{
    /// <summary>
    /// 产品：服务器地址、文件夹和产品特性。本插件只有企业版一种产品，instance() 创建一次。
    /// </summary>
    abstract class IProduct
    {
        private static IProduct product;

        public static IProduct instance()
        {
            if (product == null)
            {
                product = new enterprise.EnterpriseProduct();
            }
            return product;
        }

        public static string[] getProductIDs()
        {
            return new string[] { instance().producetID() };
        }

        public abstract bool isEnterprise();
        public abstract bool isXJNew();
        public abstract bool useGIF();
        public abstract string prductName();
        public abstract string producetID();

        /// <summary>
        /// 插件配置文件（XJPowerPoint.dll.config）里的 serverUrl，以 "/" 结尾。
        /// </summary>
        public string getBaseUrl()
        {
            // Opens the config file named after the add-in assembly (its path plus .config), not
            // the host's. A missing serverUrl key leaves Settings[...] null, so the next line
            // throws.
            Configuration config = ConfigurationManager.OpenExeConfiguration(typeof(IProduct).Assembly.Location);
            string url = config.AppSettings.Settings["serverUrl"].Value;
            return url.EndsWith("/") ? url : url + "/";
        }

        /// <summary>
        /// 表单方式的接口都发到同一地址，由 op 区分。
        /// </summary>
        public string getServerUrl(string api)
        {
            return getBaseUrl() + "index.php";
        }

        public string getUploadUrl()
        {
            return getBaseUrl() + "data/upload/";
        }

        public string getImageUrl()
        {
            return getUploadUrl();
        }

        public string getVersionBaseUrl()
        {
            return getBaseUrl() + "data/version/";
        }

        public string officeUrl()
        {
            return getBaseUrl();
        }

        public string getType()
        {
            return producetID();
        }

        public string getSystemType()
        {
            return "windows";
        }

        public string appDir()
        {
            return @"C:\Users\Public\Documents\XJPowerPoint\";
        }

        public string createPPTDir()
        {
            // appDir ends with a backslash, so this gives ...\XJPowerPoint\createppt with no
            // trailing one. CreateDirectory does nothing when the folder already exists.
            string dir = appDir() + "createppt";
            Directory.CreateDirectory(dir);
            return dir;
        }

        public string resDir()
        {
            return appDir() + "res";
        }
    }
}
