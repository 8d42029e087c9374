/*
 * Holds a button label together with the navigation sections it goes with.
 */
using System.Collections.Generic;

namespace Components.Prinoria
{
    public class AdditionalNavigation
    {

        public string ButtonText { get; set; }

        public IEnumerable<NavigationSection> NavigationSections { get; set; }
    }
}
