using System;

namespace SysLib.Components.Devices.SerialPorts
{
	/// <summary>
	/// Windowsイベント処理デリゲート
	/// </summary>
	/// <param name="e">Exception</param>
	public delegate void TerminalExceptionEventHandler(Exception e);

	/// <summary>
	/// システムメッセージ通知処理デリゲート
	/// </summary>
	/// <param name="message">受信メッセージ</param>
	public delegate void TerminalMessageEventHandler(string message);

	/// <summary>
	/// 文字受信処理デリゲート
	/// </summary>
	/// <param name="ch">受信文字</param>
	/// <param name="newline">改行</param>
	public delegate void TerminalRxCharEventHandler(string ch, bool newline);

	/// <summary>
	/// 状態変更処理デリゲート
	/// </summary>
	/// <param name="cts">CTS信号</param>
	/// <param name="dsr">DSR信号</param>
	/// <param name="rlsd">RLSD信号</param>
	/// <param name="ring">RING信号</param>
	public delegate void TerminalStatusChangedEventHandler(bool cts, bool dsr, bool rlsd, bool ring);
}
