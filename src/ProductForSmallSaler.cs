/*
 * One catalogue product; OfferUpdate sorts these into goods and service lists by GoodOrService.
 */
using System;
using Assets.Scripts.Tools;









public class ProductForSmallSaler
{
   public String Name;
   public Double Price;
   public Double Bonus;
   public GoodOrService GoodOrService;
   public Categories Categories;



}
