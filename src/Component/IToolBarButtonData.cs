/*
 * Contract for a toolbar button's data: its route, icon, label, notification badge, and its
 * disabled, visible and drag state, all read-write.
 */
using Components.Prinoria.Component;
using Components.Prinoria.Models;

namespace Components.Prinoria.Component
{
    public interface IToolBarButtonData
    {
        string Route { get; set; }

        string IconUrl { get; set; }

        string ButtonText { get; set; }

        bool Notification { get; set; }

        string BadgeText { get; set; }

        bool IsDisabled { get; set; }

        bool IsVisible { get; set; }

        bool IsDraggable { get; set; }

        bool IsDragging { get; set; }
    }
}
