/*
 * Drives the client app through PluginHost against the running site and checks what it prints to
 * the console: combo box contents, message boxes and script calls. Run starts the app and then
 * applies any selections, Capture collects everything written to Console.Out meanwhile, and Items
 * reads one combo box's entries from that text. Each test gets its own rows from WithRows, so
 * assertions look for the Prefix names rather than exact full lists.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Windows;
using ComboBoxesWithRIA;
using ComboBoxesWithRIA.Web;
using Xunit;

public class ClientTests : WithRows
{
    /// <summary>
    /// A site address whose load fails, as the failed-load test shows by expecting a WebException
    /// in the load error.
    /// </summary>
    private const string NoSite = "http://127.0.0.1:9/";

    [Fact]
    public void ThePageListsEveryCategoryInTheFirstComboBox()
    {
        string[] items = Items(Run(Site.Address), "SelectedCategory");
        // Subset rather than Equal, because the first box lists every category in the database,
        // including other tests' rows.
        Assert.Subset(items.ToHashSet(), new[] { this.Prefix, this.Prefix + "-1", this.Prefix + "-2", this.Prefix + "-other" }.ToHashSet());
    }

    [Fact]
    public void PickingACategoryListsItsSubCategoriesInTheSecond()
    {
        string screen = Run(Site.Address, "SelectedCategory " + this.Prefix);
        // The selected item shows up in brackets in the box's listing.
        Assert.Contains("[" + this.Prefix + "]", Items(screen, "SelectedCategory"));
        Assert.Equal(new[] { this.Prefix + "-1", this.Prefix + "-2" }, Items(screen, "SubCategory").OrderBy(n => n));
    }

    [Fact]
    public void AFailedLoadShowsALoadErrorAndTheAppGoesOn()
    {
        string screen = Run(NoSite);
        Assert.Contains("MessageBox [Load Error]: System.Net.WebException", screen);
        Assert.DoesNotContain("Script:", screen);
        // No categories arrive, and the absence of any script line means the load failure was
        // handled instead of escaping as an unhandled error.
        Assert.Empty(Items(screen, "SelectedCategory"));
    }

    [Fact]
    public void AnUnhandledErrorIsReportedToThePage()
    {
        string screen = Capture(() =>
        {
            PluginHost.Start(typeof(App).Assembly, new Uri(NoSite));
            // The exception is thrown from a dispatcher callback so that it reaches the app's
            // unhandled-error path; the assertion below expects its double quotes to appear as
            // single quotes in the reported script.
            Deployment.Current.Dispatcher.BeginInvoke(() => throw new InvalidOperationException("a \"quoted\" fault"));
            Deployment.Current.Dispatcher.Run();
        });
        Assert.Contains("Script: throw new Error(\"Unhandled Error in Silverlight Application a 'quoted' fault", screen);
    }

    [Fact]
    public void TheDomainContextLoadsCategoriesAndFollowsMasterID()
    {
        var context = new CategoriesDomainContext(new Uri(Site.Address + "ComboBoxesWithRIA-Web-CategoriesDomainService.svc"));
        context.Load(context.GetCategoriesQuery(), null);
        // Running the dispatcher lets the load complete before Categories is read.
        Deployment.Current.Dispatcher.Run();
        Category master = context.Categories.Single(c => c.Name == this.Prefix);
        Category other = context.Categories.Single(c => c.Name == this.Prefix + "-other");
        Category sub = context.Categories.Single(c => c.Name == this.Prefix + "-1");
        Assert.Equal(new[] { sub.Name, this.Prefix + "-2" }, master.SubCategories.Select(c => c.Name).OrderBy(n => n));
        Assert.Same(master, sub.MasterCategory);

        // Reassigning MasterCategory must move sub between the two SubCategories collections and
        // update MasterID to match.
        sub.MasterCategory = other;
        Assert.Equal(new[] { this.Prefix + "-2" }, master.SubCategories.Select(c => c.Name));
        Assert.Same(sub, other.SubCategories.Single());
        Assert.Equal(other.CategoryID, sub.MasterID);
    }

    [Fact]
    public void ACategoryNameIsRequiredAndAtMost50Characters()
    {
        var category = new Category { Name = new string('x', 50) };
        // The setter validates at once: 50 characters pass, while 51 characters and null each
        // throw.
        Assert.Throws<ValidationException>(() => category.Name = new string('x', 51));
        Assert.Throws<ValidationException>(() => category.Name = null);
    }

    [Fact]
    public void WebContextCurrentIsTheOneTheAppCreated()
    {
        var app = new App();
        // Constructing App alone must register WebContext.Current as its first lifetime object.
        Assert.Same(app.ApplicationLifetimeObjects[0], WebContext.Current);
    }

    private static string Run(string site, params string[] selections)
    {
        return Capture(() =>
        {
            PluginHost.Start(typeof(App).Assembly, new Uri(site));
            Array.ForEach(selections, PluginHost.Select);
        });
    }

    private static string Capture(Action action)
    {
        // The old writer is restored in finally, so a throwing action cannot leave the console
        // redirected for later tests.
        TextWriter console = Console.Out;
        var screen = new StringWriter();
        Console.SetOut(screen);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return screen.ToString();
    }

    /// <summary>
    /// The items that the screen's last line for the combo box lists.
    /// </summary>
    private static string[] Items(string screen, string comboBox)
    {
        // Last is used because a combo box may be printed several times as it changes, and it
        // throws if the box was never printed; for "SubCategory: a-1 | a-2" the result is ["a-1",
        // "a-2"], and an empty listing gives an empty array.
        string line = screen.Split('\n').Last(l => l.StartsWith(comboBox + ": "));
        return line.Substring(comboBox.Length + 2).Trim().Split(new[] { " | " }, StringSplitOptions.RemoveEmptyEntries);
    }
}
