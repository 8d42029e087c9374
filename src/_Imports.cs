global using System;
global using System.Collections.Generic;
global using System.Linq;
global using System.Text;

global using Microsoft.AspNetCore.Components.Forms;
global using Microsoft.AspNetCore.Components.Web;
global using Microsoft.AspNetCore.WebUtilities;
global using Microsoft.AspNetCore.Components;
global using System.Net.Http.Headers;
