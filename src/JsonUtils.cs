/*
 * Wraps a message as a one-field JSON object keyed by AppConst.MsgKey and returns it as text.
 */
using SimpleJSON;
public static class JsonUtils
{
    public static string GetJsonMsg(string msg)
    {
        var paramData = new JSONData(msg);
        var resultJson = new JSONClass {{AppConst.MsgKey, paramData}};
        return resultJson.ToString();
    }
}
