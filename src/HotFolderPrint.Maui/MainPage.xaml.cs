/*
 * Lets files be dropped onto the Blazor web view in the Mac Catalyst app and passes them on
 * through the shared dropped-files bus. When the host view's handler changes, one drop delegate is
 * attached to the native web view and to a transparent overlay placed over it. A static drag flag
 * ties the two together: the delegate sets it as a drag session enters or ends, and the overlay
 * only catches touches while it is set. On drop, each item is copied to its own temp file,
 * described as a DroppedFile with the drop point, and the batch is published to the bus.
 */
namespace HotFolderPrint.Maui;

using HotFolderPrint.Maui.Services;
using System.Linq;
using UIKit;
using CoreGraphics;
using Foundation;
using Microsoft.Maui.ApplicationModel;
using Microsoft.AspNetCore.Components.WebView.Maui;

public partial class MainPage : ContentPage
{
    private readonly IDroppedFilesBus _bus;
    private UIDropInteraction? _dropInteraction;
    private MacDropDelegate? _dropDelegate;
    /// <summary>
    /// Static so that both the nested delegate and the overlay's lambda read and write the same
    /// value; it is true from CanHandleSession or SessionDidEnter until SessionDidExit or
    /// PerformDrop clears it.
    /// </summary>
    private static bool _isDragActive = false;
    private UIView? _webViewNative;
    /// <summary>
    /// Keeps every overlay added to the web view; OnHandlerChangedMac appends one on each call.
    /// </summary>
    private readonly List<UIView> _zoneOverlays = [];

    public MainPage(IDroppedFilesBus bus)
    {
        InitializeComponent();
        _bus = bus;
        // The handler event comes from DropHost, but the handler that is wired up is the one on
        // BlazorWebView.
        DropHost.HandlerChanged += OnHandlerChangedMac;
    }

    /// <summary>
    /// One instance is shared by the drop interaction on the web view and the one on the overlay,
    /// so both report hover and drops to the same bus.
    /// </summary>
    internal sealed class MacDropDelegate(IDroppedFilesBus bus) : UIDropInteractionDelegate
    {
        private readonly IDroppedFilesBus _bus = bus;

        /// Needed on macOS Catalyst to accept file promises.
        private static readonly string[] acceptedTypes =
        [
            "public.item",
            "public.data",
            "public.content",
            "public.file-url"
        ];

        public override bool CanHandleSession(UIDropInteraction interaction, IUIDropSession session)
        {
            _isDragActive = true;
            // A session is accepted if any of its items conforms to at least one of the listed
            // type identifiers.
            return session.HasConformingItems(acceptedTypes);
        }

        public override void SessionDidEnter(UIDropInteraction interaction, IUIDropSession session)
        {
            _isDragActive = true;
            _bus.SetHovering(this, true);
        }

        public override void SessionDidExit(UIDropInteraction interaction, IUIDropSession session)
        {
            _isDragActive = false;
            _bus.SetHovering(this, false);
        }

        public override UIDropProposal SessionDidUpdate(UIDropInteraction interaction, IUIDropSession session)
        {
            var (X, Y) = session.LocationInView(interaction.View);
            // Copy is allowed only while the pointer is inside one of the bus's allowed
            // rectangles, so an empty AllowedRects list cancels every drop.
            bool inAllowed = _bus.AllowedRects.Any(rect => rect.Contains(X, Y));
            return new UIDropProposal(inAllowed ? UIDropOperation.Copy : UIDropOperation.Cancel);
        }

        public override async void PerformDrop(UIDropInteraction interaction, IUIDropSession session)
        {
            _isDragActive = false;
            _bus.SetHovering(this, false);
            var providers = session.Items.Select(i => i.ItemProvider).ToList();
            var files = new List<DroppedFile>();

            // Load ALL providers in parallel — each provider controls its own temp copy.
            var loaded = await Task.WhenAll(providers.Select(LoadAsLocalFileAsync));
            // The drop point is read after all files have loaded, and every file in the batch gets
            // this same point.
            var (X, Y) = session.LocationInView(interaction.View);

            // Items that failed to load come back as null and are skipped without stopping the
            // rest.
            foreach (var r in loaded.Where(r => r.HasValue))
            {
                var (path, name, contentType) = r!.Value;
                files.Add(new DroppedFile
                {
                    Name = name,
                    Path = path,
                    ContentType = contentType ?? "application/octet-stream",
                    Length = TryGetLength(path),
                    DropLocation = new Microsoft.Maui.Graphics.Point(X, Y)
                });
            }

            // A drop where nothing loaded publishes nothing at all.
            if (files.Count > 0)
                _bus.Publish(files);
        }

        private static long? TryGetLength(string path)
        {
            // Any error, such as a missing file, gives a null length rather than ending the drop.
            try { return new FileInfo(path).Length; }
            catch { return null; }
        }

        // Each call gets its own isolated temp file.
        private static Task<(string path, string name, string? contentType)?> LoadAsLocalFileAsync(NSItemProvider provider)
        {
            // TrySetResult is used so the first result wins and any later completion is ignored.
            var tcs = new TaskCompletionSource<(string, string, string?)?>();

            // Tries the accepted types in array order, moving to the next one only from inside the
            // callback. For example, if "public.item" gives no URL, "public.data" is tried next;
            // once all four fail, the result is null.
            void TryNext(int idx)
            {
                if (idx >= acceptedTypes.Length)
                {
                    tcs.TrySetResult(null);
                    return;
                }

                var typeId = acceptedTypes[idx];
                provider.LoadFileRepresentation(typeId, (nsUrl, error) =>
                {
                    if (nsUrl is not null && error is null)
                    {
                        try
                        {
                            var tempDir = Path.GetTempPath();
                            var name = Path.GetFileName(nsUrl.Path) ?? "file";
                            // Unique name per provider to avoid collisions
                            var dst = Path.Combine(tempDir, $"{Guid.NewGuid()}_{name}");
                            // The copy is made inside the callback. If it throws, the result is
                            // null and the remaining types are not tried.
                            File.Copy(nsUrl.Path, dst, overwrite: true);
                            var ct = TryGuessContentType(name);
                            tcs.TrySetResult((dst, name, ct));
                        }
                        catch { tcs.TrySetResult(null); }
                    }
                    else
                    {
                        TryNext(idx + 1);
                    }
                });
            }

            TryNext(0);
            return tcs.Task;
        }

        /// <summary>
        /// Matches the extension without regard to case, so "Report.PDF" gives "application/pdf".
        /// Unknown extensions return null, which PerformDrop turns into application/octet-stream.
        /// </summary>
        private static string? TryGuessContentType(string fileName) =>
            Path.GetExtension(fileName)?.ToLowerInvariant() switch
            {
                ".png" => "image/png",
                ".jpg" or ".jpeg" => "image/jpeg",
                ".gif" => "image/gif",
                ".pdf" => "application/pdf",
                ".txt" => "text/plain",
                ".json" => "application/json",
                ".csv" => "text/csv",
                ".zip" => "application/zip",
                _ => null
            };
    }

    // ── Through-view drop overlay ────────────────────────────────────────
    // A transparent UIView layered over the WebView that intercepts
    // hit-testing only during active drag sessions. Outside drag sessions
    // it returns null so clicks/scrolls pass through normally.
    internal sealed class DropThroughOverlayView : UIView
    {
        private readonly Func<bool> _isDragActive;

        public DropThroughOverlayView(Func<bool> isDragActive)
        {
            _isDragActive = isDragActive;
            AutoresizingMask = UIViewAutoresizing.FlexibleWidth | UIViewAutoresizing.FlexibleHeight;
            BackgroundColor = UIColor.Clear;
            UserInteractionEnabled = true;
        }

        public override UIView? HitTest(CGPoint point, UIEvent? uievent)
            => _isDragActive() ? this : null;
    }

    private void OnHandlerChangedMac(object? s, EventArgs e)
    {
        // BlazorWebView platform view is a WKWebView (UIView subclass)
        var webView = BlazorWebView?.Handler?.PlatformView as UIView;
        // The method exits quietly until the web view has a native platform view.
        if (webView is null) return;

        _webViewNative = webView;

        // Attach UIDropInteraction directly to the WKWebView native view.
        // UIDropInteraction works on plain UIView without needing NSView API (which got hidden
        // in .NET 10 / Xcode 16 for Mac Catalyst).
        MainThread.BeginInvokeOnMainThread(() =>
        {
            // The delegate and the web-view interaction are created only once and reused on later
            // handler changes. A new overlay, overlay interaction and SizeChanged handler are
            // still added on every call.
            _dropDelegate ??= new MacDropDelegate(_bus);
            _dropInteraction ??= new UIDropInteraction(_dropDelegate);
            _webViewNative!.AddInteraction(_dropInteraction);

            // Add through-view overlay for per-zone UIDropInteraction routing.
            // Sits on top of WKWebView; returns null from HitTest unless a drag is in progress,
            // so it never blocks normal clicks or scrolls.
            var overlay = new DropThroughOverlayView(() => _isDragActive)
            {
                Frame = _webViewNative.Bounds
            };
            _webViewNative.AddSubview(overlay);
            _webViewNative.BringSubviewToFront(overlay);

            // Attach a UIDropInteraction to the overlay for zone-specific drops.
            var ovDrop = new UIDropInteraction(_dropDelegate);
            overlay.AddInteraction(ovDrop);
            _zoneOverlays.Add(overlay);

            if (BlazorWebView is null) return;
            BlazorWebView.SizeChanged += (_, __) =>
            {
                // Only tells the bus that the size changed; no sizes are passed along.
                _bus.WindowSizeChange(this);
            };
        });
    }
}
