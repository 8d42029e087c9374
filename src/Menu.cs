using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components.WebAssembly.Http;
using Microsoft.Extensions.Configuration;

namespace Components.Prinoria
{
    public class Menu
    {

        /// <summary>
        /// Only GetMenu fills this; the constructor leaves it null.
        /// </summary>
        public NavigationGroups MenuGrouping { get; set; }


        public IEnumerable<NavigationSection> NavigationSection { get; set; }


        /// <summary>
        /// GetMenu leaves this and FooterNavigationSection as the constructor's empty lists; those
        /// sections come from their own static fetchers.
        /// </summary>
        public IEnumerable<NavigationSection> AdditionalNavigationSection { get; set; }

        public IEnumerable<NavigationSection> FooterNavigationSection { get; set; }

        
        public SecondaryNavigation SecondaryNavigation { get; set; }

        
        private static List<NavigationSection> FixHostNames(List<NavigationSection> nav, string hostName)
        {
            
            // Fix HOSTNAMES BEFORE SENDING RESONSE. || Mellan utvecklingsmiljö och smalare
            

            var links = nav.SelectMany(i => i.Links).Where(i => i.IsInternal);
            // ToList runs the lazy query before the edits; no existing prefix is checked, so
            // sending the same sections through twice adds the host again.
            links.ToList().ForEach(l=>l.Link="https://"+hostName+l.Link);

            return nav;

            
        }

        /// <summary>
        /// Starts every section collection empty and SecondaryNavigation as a blank section, so a
        /// directly built Menu can be iterated without null checks; MenuGrouping is left null.
        /// </summary>
        public Menu()
        {
            NavigationSection = new List<NavigationSection>();
            SecondaryNavigation = new SecondaryNavigation();
            AdditionalNavigationSection = new List<NavigationSection>();
            FooterNavigationSection = new List<NavigationSection>();
        }




        /// <summary>
        /// Returns five fixed navigation groups plus the main sections fetched from hostname; the
        /// additional, footer and secondary parts keep their constructor defaults.
        /// </summary>
        public static async Task<Menu> GetMenu(string hostname = "dev.insurance.example")
        {

            // These are Navigation items, not RelatedLinks, so FixHostNames never touches them and
            // their hrefs stay site-relative.
            var FakeMenu = new Menu()
            {
                MenuGrouping = new NavigationGroups()
                {
                    NavGroups = new List<NavigationGroup>()
                    {
                        new NavigationGroup()
                        {
                            GroupName = "products",
                            NavGroup = new List<Navigation>()
                            {
                                new Navigation(){title="Bilförsäkring",href="/bilforsakring" },
                                new Navigation(){title="MCförsäkring",href="/mcforsakring" },
                                new Navigation(){title="Snöskoterförsäkring",href="/snoskoterforsakring" },
                                new Navigation(){title="Båtförsäkring",href="/batforsakring" },
                                new Navigation(){title="Hunförsäkring",href="/hundforsakring" },
                                new Navigation(){title="Alla fösäkringar",href="/varanforsakring" }
                            }
                        },


                        new NavigationGroup()
                        {
                            GroupName = "customerservice",
                            NavGroup = new List<Navigation>()
                            {

                                new Navigation(){title="Kundforum",href="/kundform" },
                                new Navigation(){title="Kontakta oss",href="/kontakt" },
                            }
                        },


                        new NavigationGroup()
                        {
                            GroupName = "prinoria",
                            NavGroup = new List<Navigation>()
                            {

                                new Navigation(){title="Företaget",href="/omsvedea" },
                                new Navigation(){title="Jobba hos oss",href="/ledigajobb" },
                                new Navigation(){title="Nöjda kunder",href="/kontakt" },
                            }
                        },

                        new NavigationGroup()
                        {
                            GroupName = "authentication",
                            NavGroup = new List<Navigation>()
                            {

                                new Navigation(){title="Mina sidor",href="/minasidor" },
                                new Navigation(){title="samarbetspartner",href="/something" },
                            }
                        },



                        new NavigationGroup()
                        {
                            GroupName = "claims",
                            NavGroup = new List<Navigation>()
                            {

                                new Navigation(){title="Bilförsäkring",href="/skada/bil" },
                                new Navigation(){title="MCförsäkring",href="/skada/mc" },
                                new Navigation(){title="Snöskoterförsäkring",href="/skada/snoskoter" },
                                new Navigation(){title="Båtförsäkring",href="/skada/bat" },
                                new Navigation(){title="Hunförsäkring",href="/skada/hund" }
                            }
                        },




                    }
                }


            };

            // On a failed fetch this stores null, replacing the empty list the constructor set.
            FakeMenu.NavigationSection = await GetNavigationSectionsAsync(hostname);
            return FakeMenu;
        }

        /// <summary>
        /// Returns only the main sections, or null on any failure.
        /// </summary>
        public static async Task<List<NavigationSection>> GetHeadlessMenu(string hostname = "dev.insurance.example")
        {
            return await GetNavigationSectionsAsync(hostname);
        }

        /// <summary>
        /// The sections depend on the page id; null on any failure.
        /// </summary>
        public static async Task<List<NavigationSection>> GetHeaderMenuAdditionalNavigationAsync(int PageId, string hostname = "dev.insurance.example")
        {
            return await GetAdditionalNavigationAsync(PageId, hostname);
        }

        /// <summary>
        /// Footer sections for the given page; null on any failure.
        /// </summary>
        public static async Task<List<NavigationSection>> GetHeadlessFooter(int PageId, string hostname = "dev.insurance.example")
        {
            return await GetFooterNavigationAsync(PageId, hostname);
        }


        /// <summary>
        /// One client shared by all fetchers in this class and reused across calls.
        /// </summary>
        private static HttpClient httpClient = new HttpClient();

        /// <summary>
        /// Builds a request that defaults to GET and sets the browser fetch mode to no-cors, a
        /// setting that only matters under Blazor WebAssembly.
        /// </summary>
        private static HttpRequestMessage GetRequest(string Url, HttpMethod Method = null)
        {
            return new HttpRequestMessage(Method == null ? HttpMethod.Get : Method, Url).SetBrowserRequestMode(BrowserRequestMode.NoCors);
        }

        /// <summary>
        /// Sends a plain GET with the shared HttpClient and returns the response whatever its status
        /// code. Callers try to read the body even for error responses.
        /// </summary>
        private static async Task<HttpResponseMessage> SendGetRequest(System.Uri RequestUri)
        {
            var req = new HttpRequestMessage();
            req.RequestUri = RequestUri;
            req.Method = HttpMethod.Get;
            // Network errors propagate as exceptions; each fetcher's catch turns them into null.
            return await httpClient.SendAsync(req);
        }

        private static async Task<List<NavigationSection>> GetNavigationSectionsAsync(string hostname = "dev.insurance.example")
        {
            try
            {
                var response = await SendGetRequest(new System.Uri($"https://{hostname}/umbraco/api/Headless/GetMainNavigation"));
                // A body that does not deserialize as sections, such as an error page, throws here
                // and ends in the catch below.
                var nav = await response.Content.ReadAsAsync<List<NavigationSection>>();
                return FixHostNames(nav, hostname);
            }
            catch
            {
                // Callers get null, not an empty list, on any failure and must check for it before
                // iterating.
                return null;
            }
        }

        private static async Task<List<NavigationSection>> GetFooterNavigationAsync(int PageId, string hostname = "dev.insurance.example")
        {
            try
            {
                // The page id goes into the query string: PageId 42 gives
                // ...GetFooterNavigation?PageId=42 on the same host.
                var response = await SendGetRequest(new System.Uri($"https://{hostname}/umbraco/api/Headless/GetFooterNavigation?PageId={PageId}"));
                return FixHostNames(await response.Content.ReadAsAsync<List<NavigationSection>>(), hostname);
            }
            catch
            {
                return null;
            }
        }

        private static async Task<List<NavigationSection>> GetAdditionalNavigationAsync(int PageId, string hostname = "dev.insurance.example")
        {
            try
            {
                var response = await SendGetRequest(new System.Uri($"https://{hostname}/umbraco/api/Headless/GetAdditionalNavigation?PageId={PageId}"));
                return FixHostNames(await response.Content.ReadAsAsync<List<NavigationSection>>(), hostname);
            }
            catch
            {
                return null;
            }
        }



        /// <summary>
        /// Returns three hard-coded sections without a network call; their links stay relative with
        /// IsInternal false, since FixHostNames is not applied.
        /// </summary>
        public static async Task<List<NavigationSection>> GetFakeMenu()
        {
            var navigationSection = new List<NavigationSection>()
            {
                new NavigationSection()
                {
                    Heading = "Våra försäkringar" ,
                    Links = new RelatedLinks()
                    {
                        new RelatedLink(){Caption="Bilförsäkring",Link="/bilforsakring"},
                        new RelatedLink(){Caption="MCförsäkring",Link="/mcforsakring"},
                        new RelatedLink(){Caption="Snöskoterförsäkring",Link="/snoskoterforsakring"},
                        new RelatedLink(){Caption="Båtförsäkring",Link="/batforsakring"},
                        new RelatedLink(){Caption="Hunförsäkring",Link="/hundforsakring"},
                        new RelatedLink(){Caption="Alla fösäkringar",Link="/varanforsakring"}
                    }
                },
                new NavigationSection()
                {
                    Heading="Kundservice",
                    Links = new RelatedLinks()
                    {
                        new RelatedLink(){Caption="Kundforum",Link="/kundforum"},
                        new RelatedLink(){Caption="Kontakta oss",Link="/kontaktaoss"}
                    }
                },
                new NavigationSection()
                {
                    Heading="Om Prinoria",
                    Links = new RelatedLinks()
                    {
                        new RelatedLink(){Caption="Företaget",Link="/omsvedea"},
                        new RelatedLink(){Caption="Jobba hos oss",Link="/ledigajobb"},
                        new RelatedLink(){Caption="Nöjda kunder",Link="/kontakt"}
                    }
                }


            };

            return navigationSection;

        }


    }

    /* MENU CLASSES */
    public class NavigationGroups
    {
        public List<NavigationGroup> NavGroups { get; set; }
    }

    /// <summary>
    /// A named list of Navigation entries; the LinkItemList conversion turns GroupName into the
    /// heading.
    /// </summary>
    public class NavigationGroup
    {
        public List<Navigation> NavGroup { get; set; }

        public string GroupName { get; set; }
    }

    public class Navigation
    {
        public string title { get; set; }

        public string href { get; set; }

        /// <summary>
        /// Not carried over by the LinkItemList conversion, which copies only title and href.
        /// </summary>
        public bool RequiresAuthentication { get; set; }
    }

    public class NavigationSection
    {

        /// <summary>
        /// Sections built without setting these are closed and expandable.
        /// </summary>
        public bool OpenByDefault { get; set; } = false;

        
        public bool Expandable { get; set; } = true;

        public string Heading { get; set; }

        
        public RelatedLinks Links { get; set; }


        
        /// <summary>
        /// The internal setter keeps code outside this assembly from assigning it.
        /// </summary>
        public bool SpecialListFormat { get; internal set; }

        
        public List<string> SingleLinks { get; set; }

        /// <summary>
        /// An empty Links collection lets FixHostNames and the LinkItemList conversion iterate a
        /// section that was never given links.
        /// </summary>
        public NavigationSection()
        {
            Links = new RelatedLinks(new List<RelatedLink>());
        }


        /// <summary>
        /// Can be null; the LinkItemList conversion checks for that and appends these after Links.
        /// </summary>
        public List<LinkItem> MenuLinks { get; set; }

      
    }
    public class RelatedLink
    {


        public RelatedLink()
        {
        }   

        /// <summary>
        /// Has no setter and nothing in the class assigns it, so it reads as null.
        /// </summary>
        public int? Id { get; }

        public string Caption { get; set; }

        public string Link { get; set; }

        public string Target { get; set; }

        public bool IsInternal { get; set; }

    }

    /// <summary>
    /// Wraps a private List and forwards every member to it through interface casts, so it behaves
    /// like List&lt;RelatedLink&gt;; having Add and a parameterless constructor, it also accepts
    /// the collection initializers used in GetFakeMenu.
    /// </summary>
    [System.Serializable]
    public class RelatedLinks : IEnumerable<RelatedLink>, ICollection<RelatedLink>
    {
        private List<RelatedLink> _relatedLinks;
        /// <summary>
        /// A null argument becomes a new empty list; a non-null list is kept by reference, so
        /// changes made through either one show in the other.
        /// </summary>
        public RelatedLinks(List<RelatedLink> relatedLinks)
        {
            _relatedLinks = relatedLinks;
          
            if(_relatedLinks == null)
                _relatedLinks = new List<RelatedLink>();
        }

        public RelatedLinks()
        {
            _relatedLinks = new List<RelatedLink>();

        }

        public int Count => ((ICollection<RelatedLink>)_relatedLinks).Count;

        public bool IsReadOnly => ((ICollection<RelatedLink>)_relatedLinks).IsReadOnly;

        public void Add(RelatedLink item)
        {
            ((ICollection<RelatedLink>)_relatedLinks).Add(item);
        }

        public void Clear()
        {
            ((ICollection<RelatedLink>)_relatedLinks).Clear();
        }

        public bool Contains(RelatedLink item)
        {
            return ((ICollection<RelatedLink>)_relatedLinks).Contains(item);
        }

        public void CopyTo(RelatedLink[] array, int arrayIndex)
        {
            ((ICollection<RelatedLink>)_relatedLinks).CopyTo(array, arrayIndex);
        }

        public IEnumerator<RelatedLink> GetEnumerator()
        {
            return ((IEnumerable<RelatedLink>)_relatedLinks).GetEnumerator();
        }

        public bool Remove(RelatedLink item)
        {
            return ((ICollection<RelatedLink>)_relatedLinks).Remove(item);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable)_relatedLinks).GetEnumerator();
        }
    }
    /// <summary>
    /// A NavigationSection plus three social profile URLs, inheriting the empty Links and the
    /// closed, expandable defaults.
    /// </summary>
    public class SecondaryNavigation : NavigationSection
    {
        public string FacebookUrl { get; set; }

        public string InstagramUrl { get; set; }

        public string LinkedInUrl { get; set; }
    }
}
