// Stand-in for Unity IAP's ProductDefinition: a product's id, the same in every store.
namespace UnityEngine.Purchasing
{
    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }

        internal ProductDefinition(string id)
        {
            this.id = id;
            storeSpecificId = id;
        }
    }
}
