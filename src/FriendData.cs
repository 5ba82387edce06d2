/// <summary>
/// Holds a friend's id, name and url, which are set once in the constructor, plus show and select
/// flags that can change later, with select starting false. join pipe-separates id, name and url,
/// while ToString pipe-separates only name and url.
/// </summary>
public class FriendData
{
    public FriendData(string id, string name, string url, bool show)
    {
        this.id = id;
        this.name = name;
        this.url = url;
        this.show = show;

        select = false;
    }

    public string id { get; private set; }

    public string name { get; private set; }

    public string url { get; private set; }

    public bool show { get; set; }

    public bool select { get; set; }

    public string join()
    {
        return this.id + "|" + this.name + "|" + this.url;
    }

    public override string ToString()
    {
        return this.name + "|" + this.url;
    }
}
