using System.Collections.Generic;

/// <summary>
/// Helpers for Facebook Graph queries.
/// </summary>
public static class GraphUtil
{
    /// <summary>
    /// The query of a user's picture, e.g. "/me/picture?type=square&amp;width=128&amp;height=128".
    /// </summary>
    public static string GetPictureQuery(string facebookID, int width, int height)
    {
        return string.Format("/{0}/picture?type=square&width={1}&height={2}", facebookID, width, height);
    }

    /// <summary>
    /// The picture url in a user result (picture.data.url), or null.
    /// </summary>
    public static string DeserializePictureURL(IDictionary<string, object> userObject)
    {
        object picture;
        if (userObject == null || !userObject.TryGetValue("picture", out picture))
        {
            return null;
        }
        IDictionary<string, object> pictureObject = picture as IDictionary<string, object>;
        object data;
        if (pictureObject == null || !pictureObject.TryGetValue("data", out data))
        {
            return null;
        }
        IDictionary<string, object> dataObject = data as IDictionary<string, object>;
        object url;
        if (dataObject == null || !dataObject.TryGetValue("url", out url))
        {
            return null;
        }
        return url as string;
    }
}
