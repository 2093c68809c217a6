// Stand-in for the store's billing (Windows.ApplicationModel.Store): the listing holds one in-app product, the one
// that removes the ads. Its licence is never active: a purchase request prints the offer and leaves it unpaid. Only
// a test's own call can mark the product paid.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Phone;

namespace Windows.ApplicationModel.Store
{
    public static class CurrentApp
    {
        const string NoAds = "NoAds";

        static readonly HashSet<string> paid = new HashSet<string>();

        public static LicenseInformation LicenseInformation
        {
            get { return new LicenseInformation(new Dictionary<string, ProductLicense> { { NoAds, new ProductLicense(paid.Contains(NoAds)) } }); }
        }

        public static Task<ListingInformation> LoadListingInformationAsync()
        {
            return Task.FromResult(new ListingInformation(new Dictionary<string, ProductListing> { { NoAds, new ProductListing(NoAds) } }));
        }

        public static Task<string> RequestProductPurchaseAsync(string productId, bool includeReceipt)
        {
            Host.Print("store: offer of " + productId + ", left unpaid");
            return Task.FromResult(string.Empty);
        }

        public static void ReportProductFulfillment(string productId)
        {
            Host.Print("store: " + productId + " fulfilled");
        }

        /// <summary>
        /// For tests only: marks the product paid, or unpaid again.
        /// </summary>
        internal static void SetPaid(bool isPaid)
        {
            if (isPaid)
                paid.Add(NoAds);
            else
                paid.Clear();
        }
    }

    public class ListingInformation
    {
        internal ListingInformation(IReadOnlyDictionary<string, ProductListing> productListings)
        {
            ProductListings = productListings;
        }

        public IReadOnlyDictionary<string, ProductListing> ProductListings { get; }
    }

    public class ProductListing
    {
        internal ProductListing(string productId)
        {
            ProductId = productId;
        }

        public string ProductId { get; }
    }

    public class LicenseInformation
    {
        internal LicenseInformation(IReadOnlyDictionary<string, ProductLicense> productLicenses)
        {
            ProductLicenses = productLicenses;
        }

        public IReadOnlyDictionary<string, ProductLicense> ProductLicenses { get; }
    }

    public class ProductLicense
    {
        internal ProductLicense(bool isActive)
        {
            IsActive = isActive;
        }

        public bool IsActive { get; }
    }
}
