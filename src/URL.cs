/*
 * Holds the fixed server addresses: one endpoint that reports file sizes, and three zip archives
 * named after AppPath's AudioData, ImageData and TextData folders.
 */
using UnityEngine;

public static class URL
{
    public static readonly string GET_FILE_SIZE = "http://203.0.113.10/voca/get_file_size.php";
    public static readonly string PACK_AUDIO_DATA = "http://203.0.113.10/voca/AudioData.zip";
    public static readonly string PACK_IMAGE_DATA = "http://203.0.113.10/voca/ImageData.zip";
    public static readonly string PACK_TEXT_DATA = "http://203.0.113.10/voca/TextData.zip";
}
