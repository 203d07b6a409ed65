/*
 * Registers two direct-routed events owned by CustomGestureEvent: DUALTOUCHEND, with the
 * GestureHandler signature, and GENERALFLICK, with the FlickHandler signature.
 */
using PQ.Multitouch;
using System.Windows;

namespace MediaViewer.Gestures
{
    public static class CustomGestureEvent
    {
        public static readonly RoutedEvent DualTouchEndEvent = EventManager.RegisterRoutedEvent("DUALTOUCHEND", RoutingStrategy.Direct, typeof(GestureHandler), typeof(CustomGestureEvent));
        public static readonly RoutedEvent GeneralFlickEvent = EventManager.RegisterRoutedEvent("GENERALFLICK", RoutingStrategy.Direct, typeof(FlickHandler), typeof(CustomGestureEvent));
    }
}
