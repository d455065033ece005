/// <summary>
/// The apps the cross-promotion banner advertises; URLData maps each to its store package and page.
/// </summary>
public enum AppType
{
    None,
    PromotedApp1,
    PromotedApp2,
    PromotedApp3
}
