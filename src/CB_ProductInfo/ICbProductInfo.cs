using System.Collections.Generic;

namespace CB_ProductInfo
{
    /// <summary>
    /// Product information a connector gives the installer and the info window.
    /// </summary>
    public interface ICbProductInfo
    {
        IDictionary<string, string[]> ProductInfos(IDictionary<string, string[]> parameters);
    }
}
