/*
 * Builds a lowercase bundle name from a path by turning backslashes and slashes into underscores;
 * a null or empty path gives null.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;


public class PathUtils
{
    public PathUtils()
    {

    }

    public static string PathToBundleName(string filePath)
    {
        if (string.IsNullOrEmpty(filePath))
            return null;

        // unity文件打包不识别\\,只能识别 /
        return filePath.Replace("\\", "_").Replace("/", "_").ToLower();
    }
}
