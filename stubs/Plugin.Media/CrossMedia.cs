// Stand-in for Xam.Plugin.Media (not served): the camera "takes" the image file that the setting LORNEFEN_CAMERA_PHOTO names; with none set the capture is cancelled.
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Plugin.Media.Abstractions
{
    /// <summary>
    /// Unlike the plugin, the camera always reports itself available, and TakePhotoAsync ignores
    /// every option, handing back the named file without copying or resizing it.
    /// </summary>
    public enum PhotoSize { Small, Medium, Large, Full }

    public class StoreCameraMediaOptions
    {
        public string Directory { get; set; }
        public string Name { get; set; }
        public PhotoSize PhotoSize { get; set; } = PhotoSize.Full;
        public int CompressionQuality { get; set; } = 100;
    }

    public class MediaFile : IDisposable
    {
        public MediaFile(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public Stream GetStream() => File.OpenRead(Path);

        public void Dispose()
        {
        }
    }

    public interface IMedia
    {
        bool IsCameraAvailable { get; }
        bool IsTakePhotoSupported { get; }
        Task<bool> Initialize();

        /// <summary>The photo taken, or null when the capture was cancelled.</summary>
        Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options);
    }
}

namespace Plugin.Media
{
    public static class CrossMedia
    {
        public const string PhotoSetting = "LORNEFEN_CAMERA_PHOTO";

        public static IMedia Current { get; } = new FileCamera();

        class FileCamera : IMedia
        {
            public bool IsCameraAvailable => true;
            public bool IsTakePhotoSupported => true;

            public Task<bool> Initialize() => Task.FromResult(true);

            public Task<MediaFile> TakePhotoAsync(StoreCameraMediaOptions options)
            {
                var path = Environment.GetEnvironmentVariable(PhotoSetting);
                if (string.IsNullOrEmpty(path))
                {
                    Console.WriteLine($"Camera: no {PhotoSetting} set, capture cancelled");
                    return Task.FromResult<MediaFile>(null);
                }
                if (!File.Exists(path))
                    throw new FileNotFoundException($"{PhotoSetting} names no file", path);
                Console.WriteLine($"Camera: photo {path}");
                return Task.FromResult(new MediaFile(path));
            }
        }
    }
}
