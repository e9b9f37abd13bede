// Stand-in for the store-rating library (BelviNia.Rate): only the store channels that RatePanel names.
namespace BelviNia.Rate
{
    public static class RateApp
    {
        public enum Channel { taptap, haoyou, baidu, oppo, vivo, lenovo, xiaomi, qihoo, m4399, meizu, huawei, jiuyou, yyb }
    }
}
