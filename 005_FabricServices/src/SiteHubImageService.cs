/*
 * Caches a location's hero image in the app cache directory and keeps it in step with a copy in
 * S3, tracked by records in the MobileSiteHubPhotoStore DynamoDB table. Cache files are named
 * prefix.locationId.imageId.timestamp. Whether cached bytes are current is decided by comparing
 * the timestamp in the name with the one in the newest metadata record. An upload writes a new
 * metadata record first, saves a downsized PNG under that record's timestamp, then puts the file
 * to S3. A read returns the cached file or fetches it again. Cache files are found and deleted by
 * name prefix alone.
 */
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.DocumentModel;
using Amazon.Runtime;
using Amazon.S3.Model;
using Fabric.Base;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Graphics.Platform;
using Microsoft.Maui.Storage;
using Fabric.Model.DataObjects;

namespace Fabric.Services
{
    public class SiteHubImageService : ISiteHubImageService
    {
        /// <summary>
        /// Leading part of every cache file name this service writes or looks up.
        /// </summary>
        private const string SiteHubImageCacheKey = "SiteHubImage";
        private static readonly Guid HeroImageId = Guid.Parse("dc563876-1c5d-4dad-b118-201d0f656fc6");
        
        private readonly IAppPrefsService _appPrefsService;
        private readonly IFileSystemService _fileSystemService;

        public SiteHubImageService(IAppPrefsService appPrefsService, IFileSystemService fileSystemService)
        {
            _appPrefsService = appPrefsService;
            _fileSystemService = fileSystemService;
        }

        public async Task PutSiteHubHeroImage(Guid locationId, string tempFilePath)
        {
            // Old cached copies go first, so later prefix lookups find only the file carrying the
            // new timestamp.
            DeleteCachedFilesWithPrefix($"{SiteHubImageCacheKey}.{locationId}.{HeroImageId}");

            // The metadata record supplies the bucket, key and timestamp, so it must be written
            // before the cache file name and upload request can be built.
            var metadata = await PutSiteHubImageMetadata(locationId, HeroImageId);
            var cachedImagePath = Path.Combine(FileSystem.CacheDirectory, $"{SiteHubImageCacheKey}.{locationId}.{HeroImageId}.{metadata.Timestamp}");
            // The downsized copy is written straight into the cache, so the uploaded file also
            // serves later reads without a download.
            DownsizeImage(1000, tempFilePath, cachedImagePath);
            
            var s3Client = AwsHelpers.CreateAmazonS3Client(_appPrefsService.AwsEnvironment == AwsEnvironment.Production);
            var request = new PutObjectRequest
            {
                Key = metadata.S3Key,
                BucketName = metadata.BucketName,
                FilePath = cachedImagePath
            };
            // A non-OK status is only logged. The method still completes, and the new metadata
            // record and cached file stay in place.
            var uploadResponse = await s3Client.PutObjectAsync(request);
            if (uploadResponse.HttpStatusCode != HttpStatusCode.OK)
            {
                LogHost.Default.Error($"SHIS:PutHeroImageFailed:{uploadResponse.HttpStatusCode}");
            }
        }

        /// <summary>
        /// Decodes the input as PNG, shrinks it so it fits maxSize (1000 for the hero image), and
        /// writes the result as PNG.
        /// </summary>
        private static void DownsizeImage(int maxSize, string inputFilePath, string outputFilePath)
        {
            var inputStream = File.OpenRead(inputFilePath);
            var image = PlatformImage.FromStream(inputStream, ImageFormat.Png);
            var resized = image.Downsize(maxSize, true);
            using var outputStream = File.OpenWrite(outputFilePath);
            resized.Save(outputStream, ImageFormat.Png);
        }

        /// <summary>
        /// Any exception is logged and yields null. When the server has no metadata, nothing is
        /// deleted or downloaded, so an existing cached file is still returned, or null if there is
        /// none.
        /// </summary>
        public async Task<byte[]> GetSiteHubHeroImage(Guid locationId)
        {
            try
            {
                var cachedImageName = FindCachedFileWithPrefix($"{SiteHubImageCacheKey}.{locationId}.{HeroImageId}");
                if (cachedImageName != null)
                {
                    // Filename scheme is PREFIX.LOCATION_ID.IMAGE_ID.TIMESTAMP, which
                    // isn't valid to split out the timestamp, so splitting by "." and
                    // taking the last element works since image ID and timestamp don't
                    // allow "." characters.
                    //
                    // However, the timestamp also doesn't allow "-" or ":" characters,
                    // so it's stripped to its easily-comparible content.
                    var localTimestamp = cachedImageName.Split('.').Last();

                    var serverMetadata = await GetSiteHubImageMetadata(locationId, HeroImageId);
                    // A missing server record gives a null timestamp, which never equals the local
                    // one, so that case takes the download path.
                    var serverTimestamp = serverMetadata?.Timestamp;
                    if (localTimestamp == serverTimestamp)
                    {
                        return await GetSiteHubImageFromCache(locationId, HeroImageId);
                    }
                }

                // Cached image not present or out of date, download it proactively
                await DownloadSiteHubImageFromS3(locationId, HeroImageId);
                return await GetSiteHubImageFromCache(locationId, HeroImageId);
            }
            catch (Exception e)
            {
                LogHost.Default.Error(e, $"SHIS:{nameof(GetSiteHubHeroImage)} failed");
                return null;
            }
        }

        /// <summary>
        /// Writes a new photo-store record and returns its metadata. The S3 key is built from
        /// company, location and image IDs only, so every upload of the same image reuses one
        /// object key. The timestamp is what tells the versions apart.
        /// </summary>
        private async Task<ImageMetadata> PutSiteHubImageMetadata(Guid locationId, Guid imageId)
        {
            var companyId = _appPrefsService.CloudServiceCompanyId;
            var employeeId = _appPrefsService.EmployeeGuid;
            
            // Stored with milliseconds. ImageMetadata strips the fraction and separators, so
            // yyyy-MM-ddTHH:mm:ss.fff becomes yyyyMMddTHHmmss, which holds no dots and can end a
            // dot-separated file name.
            var imageDateTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fff");
            var s3Key = $"{companyId}_{locationId}_{imageId}".ToUpper();
            var s3Bucket = AwsHelpers.AddEnvironmentPrefixToBucketName("mobile-sitehub-photo-store",
                _appPrefsService.AwsEnvironment == AwsEnvironment.Production);
            // GUIDs are uppercased so the stored key matches the uppercased values
            // GetSiteHubImageMetadata queries with.
            var document = new Document
            {
                ["CompanyGuid_LocationGuid"] = $"{companyId}_{locationId}".ToUpper(),
                ["CompanyGuid"] = companyId.ToString().ToUpper(),
                ["PhotoGuid"] = imageId.ToString().ToUpper(),
                ["DateTime"] = imageDateTime,
                ["UploadedByGuid"] = employeeId.ToString().ToUpper(),
                ["S3Bucket"] = s3Bucket,
                ["S3Key"] = s3Key
            };
            var storeTable = await AwsHelpers.LoadTableAsync(AwsHelpers.CreateDynamoDbClient(_appPrefsService.AwsEnvironment == AwsEnvironment.Production), "MobileSiteHubPhotoStore");
            await storeTable.PutItemAsync(document);
            return new ImageMetadata(s3Bucket, s3Key, imageDateTime);
        }

        /// <summary>
        /// Queries backward with Limit 1 and returns the first record's bucket, key and normalized
        /// timestamp, or null when the page is empty.
        /// </summary>
        private async Task<ImageMetadata> GetSiteHubImageMetadata(Guid locationId, Guid imageId)
        {
            var companyId = _appPrefsService.CloudServiceCompanyId;
            
            var filter = new QueryFilter("CompanyGuid_LocationGuid", QueryOperator.Equal, $"{companyId}_{locationId}".ToUpper());
            filter.AddCondition("PhotoGuid", QueryOperator.Equal, imageId.ToString().ToUpper());
            var operationConfig = new QueryOperationConfig
            {
                Limit = 1,
                ConsistentRead = false, 
                Filter = filter,
                BackwardSearch = true
            };
            var storeTable = await AwsHelpers.LoadTableAsync(AwsHelpers.CreateDynamoDbClient(_appPrefsService.AwsEnvironment == AwsEnvironment.Production), "MobileSiteHubPhotoStore");
            var search = storeTable.Query(operationConfig);
            var results = await search.GetNextSetAsync();
            LogHost.Default.Info($"AWSS:GetSiteHubHeroImageMetadata:{results.Count}");
            return results.Count > 0 ? results.Select(r => new ImageMetadata((string)r["S3Bucket"], (string)r["S3Key"], (string)r["DateTime"])).First() : null;
        }

        /// <summary>
        /// FindCachedFileWithPrefix yields a bare file name rather than a full path, and that name
        /// is what ReadAllBytesFromCache receives. Returns null when no file matches.
        /// </summary>
        private async Task<byte[]> GetSiteHubImageFromCache(Guid locationId, Guid imageId)
        {
            var cachedFilePath = FindCachedFileWithPrefix($"{SiteHubImageCacheKey}.{locationId}.{imageId}");
            return cachedFilePath == null
                ? null
                : await _fileSystemService.ReadAllBytesFromCache(cachedFilePath);
        }

        /// <summary>
        /// Does nothing when the server has no record. Otherwise it deletes stale cached copies,
        /// then streams the S3 object to a cache file named with the server timestamp, so the next
        /// comparison in GetSiteHubHeroImage matches.
        /// </summary>
        private async Task DownloadSiteHubImageFromS3(Guid locationId, Guid imageId)
        {
            var metadata = await GetSiteHubImageMetadata(locationId, imageId);
            if (metadata != null)
            {
                DeleteCachedFilesWithPrefix($"{SiteHubImageCacheKey}.{locationId}.{imageId}");

                var s3Client = AwsHelpers.CreateAmazonS3Client(_appPrefsService.AwsEnvironment == AwsEnvironment.Production);
                var networkStream = await s3Client.GetObjectAsync(metadata.BucketName, metadata.S3Key);
                var fileName = $"{SiteHubImageCacheKey}.{locationId}.{imageId}.{metadata.Timestamp}";
                var localFile = Path.Combine(FileSystem.CacheDirectory, fileName);
                await networkStream.WriteResponseStreamToFileAsync(localFile, false, CancellationToken.None);
            }
        }

        /// <summary>
        /// Returns the name, not the path, of the first cache file starting with the prefix, in
        /// enumeration order, or null. The delete-before-write steps elsewhere keep at most one
        /// such file per location and image.
        /// </summary>
        private static string FindCachedFileWithPrefix(string filePrefix)
        {
            foreach (var filePath in Directory.EnumerateFiles(FileSystem.CacheDirectory))
            {
                var fileName = Path.GetFileName(filePath);
                if (fileName.StartsWith(filePrefix))
                {
                    return fileName;
                }
            }

            return null;
        }

        /// <summary>
        /// Matches are collected first and deleted after enumeration ends, so the directory is not
        /// changed while it is being enumerated.
        /// </summary>
        private static void DeleteCachedFilesWithPrefix(string prefix)
        {
            var filesToDelete = new List<string>();
            foreach (var filePath in Directory.EnumerateFiles(FileSystem.CacheDirectory))
            {
                var fileName = Path.GetFileName(filePath);
                if (fileName.StartsWith(prefix))
                {
                    filesToDelete.Add(filePath);
                }
            }

            foreach (var fileToDelete in filesToDelete)
            {
                File.Delete(fileToDelete);
            }
        }

        /// <summary>
        /// The constructor reduces the timestamp to digits and a T, so it can be the last
        /// dot-separated part of a cache file name and be compared with one.
        /// </summary>
        private class ImageMetadata
        {
            public string BucketName { get; }
            public string S3Key { get; }
            public string Timestamp { get; }

            public ImageMetadata(string bucketName, string s3Key, string timestamp)
            {
                BucketName = bucketName;
                S3Key = s3Key;
                Timestamp = timestamp.Split(".")[0].Replace("-", string.Empty).Replace(":", string.Empty);
            }
        }
    }
}
