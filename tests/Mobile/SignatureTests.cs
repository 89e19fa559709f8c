/*
 * Draws on the approval signature pad with touch events, checks the rendered bitmap pixel by
 * pixel, and confirms that the view model's signing flag follows the stroke and the clear button.
 */
using Android.Views;
using Android.Widget;
using Fabric.ViewModels;
using Mobile.AndroidOS.Views;
using ReactiveUI;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;
using Xunit;
using Resource = Mobile.AndroidOS.Resource;

namespace Fabric.Tests.Mobile;

[Collection(nameof(MobileApp))]
public class SignatureTests(MobileApp app)
{
    [Fact]
    public void SignaturePad_AStrokeStartsSigning_ComesOutInItsPng_AndClearEndsIt()
    {
        var screen = MobileApp.Show(app.Bridge.CreateScreen("ApprovalSignatureFragment", null));
        var viewModel = (ApprovalSignatureViewModel)((IViewFor)screen).ViewModel;
        var pad = screen.View.FindViewById<DrawingCaptureView>(Resource.Id.signatureView);
        // A fixed 40 by 20 layout sets the bitmap's size, which the image check relies on.
        pad.Layout(0, 0, 40, 20);

        // One horizontal stroke at y = 10 from x = 5 to 35.
        foreach (var (action, x) in new[] { (MotionEventActions.Down, 5f), (MotionEventActions.Move, 20f), (MotionEventActions.Up, 35f) })
        {
            pad.DispatchTouchEvent(MotionEvent.Obtain(0, 0, action, x, 10, 0));
        }

        Assert.True(viewModel.HasSigningStarted);
        using var png = new MemoryStream();
        pad.GetBitmap().Save(Splat.CompressedBitmapFormat.Png, 1, png).Wait();
        using var image = Image.Load<L8>(png.ToArray());
        Assert.Equal((40, 20), (image.Width, image.Height));
        // In 8-bit grayscale, a pixel on the stroke is 0 and one above it is 255.
        Assert.Equal(0, image[20, 10].PackedValue);
        Assert.Equal(255, image[20, 2].PackedValue);

        screen.View.FindViewById<ImageButton>(Resource.Id.clearButton).PerformClick();
        Assert.False(viewModel.HasSigningStarted);
    }
}
