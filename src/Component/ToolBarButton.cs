/*
 * Plain data objects describing one toolbar button; the generic subclass also carries an arbitrary
 * payload object, supplied through its only constructor.
 */
using Components.Prinoria.Models;
using Microsoft.AspNetCore.Components;
using System.Text.Json.Serialization;

namespace Components.Prinoria.Component
{
    public class ToolBarButton : IToolBarButtonData
    {
        public bool IsVisible { get; set; } = true;
        public string IconUrl { get; set; }
        public bool IsDisabled { get; set; }
        public string Route { get; set; }
        public bool Notification { get; set; } = false;
        /// <summary>
        /// Defaults to int.MaxValue, the largest int, so a button whose Order is never set compares
        /// greater than any button given an explicit order.
        /// </summary>
        public int Order { get; set; } = 2147483647;
        public bool IsActive { get; set; } = false;
        public string BadgeText { get; set; }
        public string ButtonText { get; set; }
        public bool IsDragging { get; set; }
        public bool IsDraggable { get; set; }
    }
    public class ToolBarButton<T> : ToolBarButton
    {
        public T ButtonObject { get; set; }

        public ToolBarButton(T obj)
        {
            ButtonObject = obj;
        }
    }
}
