namespace SysLib.Forms
{
}
