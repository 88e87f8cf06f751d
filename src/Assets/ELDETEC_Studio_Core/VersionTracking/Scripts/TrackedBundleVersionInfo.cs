using System;

[Serializable]
public class TrackedBundleVersionInfo
{
    public string version;
    public int build;

    public TrackedBundleVersionInfo(string version, int build)
    {
        this.version = version;
        this.build = build;
    }

    public override string ToString()
    {
        return version + " (" + build + ")";
    }
}
