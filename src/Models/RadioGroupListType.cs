/*
 * Six list layouts, from List 0 through FlexListColumnDesktopRowMobile 5; List is the default.
 */
namespace Components.Prinoria.Models
{
    public enum RadioGroupListType
    {
        List,
        FlexList,
        FlexListColumn,
        FlexListRow,
        FlexListRowDesktopColumnMobile,
        FlexListColumnDesktopRowMobile
    }
}
