/*
 * Holds an int array CustomOrder and a Saleprocess value paired with a string.
 */
using System.Collections.Generic;
using WinsureLibrary.RestModels.Models;

namespace Components.Prinoria
{
    public class WinsureProductPickerModel
    {
        public int[] CustomOrder { get; set; }
        public KeyValuePair<Saleprocess, string> SaleProcess { get; set; }
    }
}
