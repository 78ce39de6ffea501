// Stand-in for BetterStreamingAssets (Better Streaming Assets): reads files under Application.streamingAssetsPath.
using System;
using System.IO;
using UnityEngine;

public static class BetterStreamingAssets
{
    private static string _root;

    public static void Initialize() => _root = Application.streamingAssetsPath;

    public static string[] ReadAllLines(string path) => File.ReadAllLines(FullPath(path));

    public static byte[] ReadAllBytes(string path) => File.ReadAllBytes(FullPath(path));

    // Paths are relative to the streaming assets root; a leading '/' is allowed.
    private static string FullPath(string path)
    {
        if (_root == null) throw new InvalidOperationException("BetterStreamingAssets.Initialize was not called");
        return Path.Combine(_root, path.TrimStart('/'));
    }
}
