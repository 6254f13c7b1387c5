using System.Collections.Generic;

namespace Lorvolin.Bus.Asx.FW.Equipments
{
    /// <summary>
    /// The product types (model name prefixes, as in "XX-1234") besides DG, WV and BB whose cameras
    /// may be registered by their capability (model list "ProductType" of ModelList.xml).
    /// </summary>
    public class ProductType : LoadedModelList
    {
        private static readonly ProductType _instance = new ProductType();

        private ProductType()
            : base("ProductType")
        {
        }

        public static ProductType Instance
        {
            get { return _instance; }
        }

        /// <summary>The product types that Load read.</summary>
        public IEnumerable<string> ProductTypeCollection()
        {
            return Names();
        }
    }
}
