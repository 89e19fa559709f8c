using System.Threading.Tasks;
using Fabric.Maui.Storage;
using FileResult = Fabric.Maui.Storage.FileResult;

namespace Fabric.Maui.Media
{
	/// <summary>
	/// Picks or captures photos and videos.
	/// </summary>
	public interface IMediaPicker
	{
        /// <summary>
        /// Gets whether media Capture is supported.
        /// </summary>
        bool IsCaptureSupported { get; }

        /// <summary>
        /// Pick a single photo.
        /// </summary>
        /// <param name="options">The set of options used to customize this picker behavior. Set to null for defaults.</param>
        /// <returns>
        /// Returns a <see cref="FileResult"/> containing the details about the picked file or null if cancellation was issued.
        /// </returns>
        Task<FileResult> PickPhotoAsync(object from, MediaPickerOptions options = null);

        /// <summary>
        /// Capture a photo. This requires a specific User Capabilities, for instance 'picturesLibrary' or 'cameraRoll' must be 
        /// enabled for UWP applications.
        /// </summary>
        /// <param name="options">The set of options used to customize this picker behavior. Set to null for defaults</param>
        /// <returns>
        /// Returns a <see cref="FileResult"/> containing the details about the captured file or null if cancellation was issued.
        /// </returns>
        Task<FileResult> CapturePhotoAsync(object from, MediaPickerOptions options = null);

        /// <summary>
        /// Pick a single video.
        /// </summary>
        /// <param name="options">The set of options used to customize this picker behavior. Set to null for defaults.</param>
        /// <returns>
        /// Returns a <see cref="FileResult"/> containing the details about the picked file or null if cancellation was issued.
        /// </returns>
        Task<FileResult> PickVideoAsync(object from, MediaPickerOptions options = null);

        /// <summary>
        /// Capture a video. This requires a specific User Capabilities, for instance 'picturesLibrary' or 'cameraRoll' must be 
        /// enabled for UWP applications.
        /// </summary>
        /// <param name="options">The set of options used to customize this picker behavior. Set to null for defaults.</param>
        /// <returns>
        /// Returns a <see cref="FileResult"/> containing the details about the captured file or null if cancellation was issued.
        /// </returns>
        Task<FileResult> CaptureVideoAsync(object from, MediaPickerOptions options = null);
    }
}
