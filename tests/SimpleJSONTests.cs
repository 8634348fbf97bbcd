/*
 * Checks the SimpleJSON parser and tree: reading nested objects, arrays, escapes and bare values,
 * reading absent keys and indices, building and editing a tree through indexers, writing text that
 * parses back unchanged, and the layout Serialize writes.
 */
using System.IO;
using SimpleJSON;
using Xunit;

public class SimpleJSONTests
{
    private const string Answer = "{ \"status\": \"ok\", \"npronostici\": 2, \"data\": [ { \"date\": \"13\\/12\", \"comment\": \"a \\\"b\\\"\\n\\u00e8\\\\\\t\" },"
        + " { \"say \\\"hi\\\"\": true, \"outcome\": null, \"betting\": -1.5e2, \"tags\": [] } ] }";

    [Fact]
    public void Parse_ReadsObjectsArraysEscapesAndValues()
    {
        JSONNode json = JSON.Parse(Answer);
        Assert.Equal("ok", json["status"].Value);
        Assert.Equal(2, json["npronostici"].AsInt);
        Assert.Equal(2, json["data"].Count);
        Assert.Equal("13/12", (string)json["data"][0]["date"]);
        Assert.Equal("a \"b\"\nè\\\t", json["data"][0]["comment"].Value);
        // Bare literals read back as their own text rather than as typed values.
        Assert.Equal("true", json["data"][1]["say \"hi\""].Value);
        Assert.Equal("null", json["data"][1]["outcome"].Value);
        Assert.Equal("-1.5e2", json["data"][1]["betting"].Value);
        Assert.Equal(0, json["data"][1]["tags"].Count);
    }

    [Fact]
    public void MissingKeysAndIndices_ReadAsEmpty()
    {
        JSONNode json = JSON.Parse(Answer);
        // Absent keys or indices give a node whose Value is empty and that can be indexed further;
        // AsInt gives 0 for both absent and non-numeric values.
        Assert.Equal("", json["nope"].Value);
        Assert.Equal("", json["data"][5]["date"].Value);
        Assert.Equal("", json["nope"]["deeper"][0].Value);
        Assert.Equal(0, json["nope"].AsInt);
        Assert.Equal(0, json["status"].AsInt);
    }

    [Fact]
    public void Tree_IsBuiltAndEdited()
    {
        // Assigning through an absent key or index creates the node; index 9 past the end appends,
        // so data holds first, second, then the object with "k".
        JSONNode root = new JSONClass();
        root["status"] = new JSONData("ok");
        root["user"]["name"] = new JSONData("Mario");
        root["data"][0] = new JSONData("first");
        root["data"].Add("", new JSONData("second"));
        root["data"][9]["k"] = new JSONData("third");
        Assert.Equal("Mario", root["user"]["name"].Value);
        Assert.Equal(3, root["data"].Count);
        Assert.Equal("second", root["data"][1].Value);
        Assert.Equal("first", root["data"].Remove(0).Value);
        Assert.Equal("ok", root.Remove("status").Value);
        root.Remove(root["user"]);
        Assert.Equal("{\"data\":[ \"second\", {\"k\":\"third\"} ]}", root.ToString());
    }

    [Fact]
    public void WrittenText_ParsesBackToTheSameTree()
    {
        JSONNode json = JSON.Parse(Answer);
        // All three writing forms must parse back to the same tree text.
        foreach (string text in new[] { json.ToString(), json.ToString(""), json.ToJSON(0) })
            Assert.Equal(json.ToString(), JSON.Parse(text).ToString());
        Assert.Equal("a \"b\"\nè\\\t", JSON.Parse(json.ToString())["data"][0]["comment"].Value);
    }

    [Fact]
    public void Serialize_WritesTheBinaryTags()
    {
        // Layout: a tag byte, an Int32 child count, each key as a length-prefixed string, then the
        // child's own tag and content.
        MemoryStream stream = new MemoryStream();
        JSON.Parse("{\"data\":[\"x\"]}").Serialize(new BinaryWriter(stream));
        BinaryReader reader = new BinaryReader(new MemoryStream(stream.ToArray()));
        Assert.Equal((byte)JSONBinaryTag.Class, reader.ReadByte());
        Assert.Equal(1, reader.ReadInt32());
        Assert.Equal("data", reader.ReadString());
        Assert.Equal((byte)JSONBinaryTag.Array, reader.ReadByte());
        Assert.Equal(1, reader.ReadInt32());
        Assert.Equal((byte)JSONBinaryTag.Value, reader.ReadByte());
        Assert.Equal("x", reader.ReadString());
    }
}
