namespace Components.Prinoria.Component.ExpandableContent
{
    /// <summary>
    /// One entry of an ExpandableList. An entry whose Page is null is the list's title; PageAndLink,
    /// when set, is followed instead of Page.
    /// </summary>
    public class NavItem
    {
        public string NavItemName { get; set; }
        public string Page { get; set; }
        public string PageAndLink { get; set; }
    }
}
