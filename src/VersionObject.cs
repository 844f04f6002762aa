/// <summary>
/// Holds the version reply that JsonMapper fills; Loader compares P with Application.version.
/// </summary>
public class VersionObject {
    public string P { get; set; }
    public string D { get; set; }
    public string M { get; set; }
}
