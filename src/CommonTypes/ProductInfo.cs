/*
 * Plain record for a product: id, crowns, strikethrough value, cost and currency; the full
 * constructor takes cost before currency.
 */
namespace CommonTypes
{
    public class ProductInfo
    {
        public int ProductID = 0;
        public int Crowns = 0;
        public int Strikethrough = 0;
        public string Currency;
        public double Cost = 0;

        public ProductInfo(int PID, int cr, int str, double cos, string cur)
        {
            ProductID = PID;
            Crowns = cr;
            Strikethrough = str;
            Currency = cur;
            Cost = cos;
        }

        public ProductInfo()
        {
        }
    }
}
