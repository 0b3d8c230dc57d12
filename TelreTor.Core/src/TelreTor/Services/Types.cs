/*
 * A factory that is both a service entry and disposable creates a QA service manager. The manager
 * exposes module info, design options, controls, design-time and runtime parts, and has Start and
 * Shutdown methods, alongside handlers for slide scanning and window visibility changes.
 */
using System;
using SysLib.Services;

namespace TelreTor.Services
{    
    public interface IQAServiceFactory : IServiceEntry, IDisposable
    {
        IQAServiceManager Create();
    }
    public interface IQAServiceManager : IDisposable
    {
        QAAModuleInfo Info { get; }
        QADesignOptions Options { get; }
        QAControls Controls  { get; }
        QADesignTime DesignTime { get; }
        QARuntime Runtime { get; }
        void Start();
        void Shutdown();
    }

    public delegate void PowerPointScaningSlideEventHandler(object sender, PowerPointScaningSlideEventArgs e);
    public delegate void WindowVisibleChangedEventHandler(object sender, WindowVisibleChangedEventArgs e);
}
