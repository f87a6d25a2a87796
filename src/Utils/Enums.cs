/*
 * Holds the app's enumerations, nested in Enums, with Turkish display labels for several of them.
 */
namespace BookstoreApp.Utils
{
    public class Enums
    {
        public enum ResponseState
        {
            Failed, Success, Exist
        }

        public enum ProductForm
        {
            Book, Magazine, Ephemera, Other
        }

        public enum BookSource
        {
            Stock, NadirTuba, Dr, NadirOther //Nadir:Diğer
        }

        public enum BookUsingState
        {
            Used, Unused
        }

        public enum SearchMethod
        {
            Contain, Equal
        }

        public enum SearchBy
        {
            General, Barcode, Name, Author, Publisher, StockCode
        }

        public enum TransactionMethod
        {
            Insert,Update,Delete
        }


        public enum DateRange
        {
            Today, Yesterday, ThisWeek, LastWeek, Last7Days, ThisMonth, LastMonth, Last30Days, ThisYear, LastYear, Last365Days, All
        }

        public enum SalePlatform
        {
            Shop,Nadir,Kitantik,HepsiBurada,N11
        }

        public enum SaleStatus
        {
            CargoWaiting,PaymentWaiting,CargoApprovalWaiting,TransferWaiting,Completed,Cancelled
        }

        public enum MediaSource
        {
            Local,RemoteServer,Web
        }

        /// <summary>
        /// Each label array has one entry per member of the enum of the same name, in the same
        /// order: 4, 2, 6, 4, 12, 5 and 6 entries. Indexing with (int)value therefore gives a
        /// member's label, as long as the members keep their default numbering from 0. Adding or
        /// reordering enum members means changing the matching array as well. ResponseState,
        /// BookUsingState, TransactionMethod and MediaSource have no label arrays.
        /// </summary>
        public static string[] BookSourceStr = new string[4] { "Stok", "Nadir (Tuba)", "D&R", "Nadir (Diğer)" };
        public static string[] SearchMethodStr = new string[2] { "İçeren", "Eşit" };
        public static string[] SearchByStr = new string[6] { "Genel", "Barkod", "Kitap Adı", "Yazar", "Yayınevi", "Stok Kodu" };
        public static string[] ProductFormStr = new string[4] { "Kitap", "Dergi", "Efemera", "Diğer" };
        public static string[] DateRangeStr = new string[12] { "Bugün", "Dün", "Bu Hafta", "Geçen Hafta", "Son 7 Gün", "Bu Ay", "Geçen Ay", "Son 30 Gün", "Bu Yıl", "Geçen Yıl", "Son 365 Gün", "Tüm Zamanlar" };
        public static string[] SalePlatformStr = new string[5] { "Dükkan","Nadir","Kitantik","Hepsi Burada","n11"};
        public static string[] SaleStatusStr = new string[6] { "Kargo Bekliyor", "Ödeme Bekliyor", "Kargo Onayı Bekliyor", "Transfer Bekliyor", "Tamamlandı", "İptal Oldu" };
    }


}
