/*
 * Describes one link by title, address and target string. TargetEnum parses Target into
 * LinkTargetType on each read, returning _self when the string is null or does not parse.
 */
using System;
using Components.Prinoria.Models;

namespace Components.Prinoria
{
    public class LinkItem
    {
        public string Title { get; set; }
        public string Href { get; set; }

        
        public string Target { get; set; }

         public LinkTargetType TargetEnum
        {
            get
            {
                if (Enum.TryParse<LinkTargetType>(Target, out LinkTargetType target))
                {
                    return target;
                }
                return LinkTargetType._self;
            }
        }
        
    }
}
