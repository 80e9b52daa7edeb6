/*
 * Checks the server side directly: the entity model through CategoriesDBEntities, and the domain
 * service over HTTP at the site's address. The server alias keeps these types apart from the
 * client's types of the same names, and WithRows supplies this test's rows.
 */
extern alias server;

using System.Data;
using System.Linq;
using System.Net;
using System.Xml.Linq;
using server::ComboBoxesWithRIA.Web;
using Xunit;

public class ServerTests : WithRows
{
    [Fact]
    public void TheModelWritesRowsAndLoadsRelatedOnesLazily()
    {
        using (var context = new CategoriesDBEntities())
        {
            // The related collections are read only after this query, while the context is still
            // open, so they are loaded on access.
            Category master = context.Categories.Where(c => c.Name == this.Prefix).ToList().Single();
            Assert.Equal(new[] { this.Prefix + "-1", this.Prefix + "-2" }, master.SubCategories.Select(c => c.Name).OrderBy(n => n));
            Assert.Same(master, master.SubCategories.First().MasterCategory);
            Assert.Null(master.MasterCategory);
        }
    }

    [Fact]
    public void TheModelRefusesANullName()
    {
        Assert.Throws<ConstraintException>(() => Category.CreateCategory(1, null));
    }

    [Fact]
    public void TheServiceAnswersGetCategoriesOverHttp()
    {
        XNamespace ns = "http://schemas.datacontract.org/2004/07/ComboBoxesWithRIA.Web";
        // The reply is parsed as XML of Category elements keyed by Name; ToDictionary throws on a
        // duplicate name.
        var rows = XElement.Parse(new WebClient().DownloadString(Site.Address + "ComboBoxesWithRIA-Web-CategoriesDomainService.svc/GetCategories"))
            .Elements(ns + "Category").ToDictionary(c => (string)c.Element(ns + "Name"));
        string masterId = rows[this.Prefix].Element(ns + "CategoryID").Value;
        Assert.Equal(masterId, rows[this.Prefix + "-1"].Element(ns + "MasterID").Value);
        Assert.Equal(masterId, rows[this.Prefix + "-2"].Element(ns + "MasterID").Value);
        // A category without a master is sent with its MasterID marked nil.
        Assert.Equal("true", rows[this.Prefix + "-other"].Element(ns + "MasterID").Attribute(XName.Get("nil", "http://www.w3.org/2001/XMLSchema-instance")).Value);
    }

    [Fact]
    public void AnAddressThatNamesNoQueryIsNotFound()
    {
        // WebClient throws on a non-success status, and the status is then read from the attached
        // response.
        var error = Assert.Throws<WebException>(() => new WebClient().DownloadString(Site.Address + "ComboBoxesWithRIA-Web-CategoriesDomainService.svc/GetNothing"));
        Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)error.Response).StatusCode);
    }
}
