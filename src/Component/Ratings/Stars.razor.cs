/*
 * Parameters for a star display: a Score, extra CSS classes and a divisor of five.
 */
using Microsoft.AspNetCore.Components;

namespace Components.Prinoria.Component.Ratings
{
    public partial class Stars
    {
        [Parameter]
        public string UserClasses { get; set; }

        [Parameter]
        public double Score { get; set; } = 0;

        private double StarsToDivide { get; set; } = 5;
    }
}
