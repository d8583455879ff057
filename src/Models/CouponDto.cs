/*
 * Coupon record with integer status and type. Because expiredat is nullable, a coupon can carry no
 * expiry value.
 */
using System;

namespace Cytanix.Models
{
    public class CouponDto
    {
        public int couponid { get; set; }
        public string name { get; set; }
        public float price { get; set; }
        public int status { get; set; }
        public string couponcode { get; set; }
        public DateTime? expiredat { get; set; }
        public int coupontype { get; set; }
    }
}
