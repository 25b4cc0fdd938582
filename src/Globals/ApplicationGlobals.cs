namespace Globals
{
    public static class ApplicationGlobals
    {
        /// <summary>
        /// Fixed product and company names used across the application.
        /// </summary>
        public static string getProductName()
        {
            // This function will be insert the Product Name ex:AcmeProduct.
            return ("HiHi Connect");
        }

        public static string getCompanyName()
        {
         // This function will be insert the Company Name ex:ACMECorp.
            return ("telviTix");
        }
        /// <summary>
        /// Major and minor version are returned as strings, not numbers.
        /// </summary>
        public static string getVersionMajor()
        {
            // This function will be insert the Major Release Number 
            return "22";
        }
        public static string getVersionMinor()
        {
            // This function will be insert the Minor Build Number 
            return "1";
        }
    }
}
