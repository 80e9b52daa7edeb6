extern alias server;

using System;
using System.Diagnostics;
using System.IO;
using server::ComboBoxesWithRIA.Web;
using Xunit;

[CollectionDefinition("Site")]
public class SiteCollection : ICollectionFixture<Site>
{
}

/// <summary>
/// The site, started the way README starts it, for every test of the collection.
/// </summary>
public sealed class Site : IDisposable
{
    public const string Address = "http://127.0.0.1:8091/";

    public Site()
    {
        Bash("./start-site.sh 8091");
    }

    public void Dispose()
    {
        Bash("kill $(cat run/site-8091.pids)");
    }

    private static void Bash(string command)
    {
        var start = new ProcessStartInfo("bash", "-c \"" + command + "\"") { WorkingDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."), UseShellExecute = false };
        using (Process process = Process.Start(start))
        {
            process.WaitForExit();
        }
    }
}

/// <summary>
/// Each test gets its own rows: a master with two sub-categories named Prefix-1 and Prefix-2,
/// and a master named Prefix-other, removed when the test ends.
/// </summary>
[Collection("Site")]
public abstract class WithRows : IDisposable
{
    protected readonly string Prefix = "t" + Guid.NewGuid().ToString("N").Substring(0, 8);

    protected WithRows()
    {
        using (var context = new CategoriesDBEntities())
        {
            Category master = Category.CreateCategory(0, this.Prefix);
            context.AddToCategories(master);
            context.AddToCategories(Category.CreateCategory(0, this.Prefix + "-other"));
            foreach (string name in new[] { "-1", "-2" })
            {
                Category sub = Category.CreateCategory(0, this.Prefix + name);
                sub.MasterCategory = master;
                context.AddToCategories(sub);
            }
            context.SaveChanges();
        }
    }

    public void Dispose()
    {
        using (var context = new CategoriesDBEntities())
        {
            context.ExecuteStoreCommand("DELETE FROM Categories WHERE Name LIKE {0} AND MasterID IS NOT NULL", this.Prefix + "%");
            context.ExecuteStoreCommand("DELETE FROM Categories WHERE Name LIKE {0}", this.Prefix + "%");
        }
    }
}
