/* Stand-in for the Windows API function LockWindowUpdate (user32.dll), which GlbLibSrv.LockScreen calls.
   Mono loads it as libuser32.so from beside the program. Windows' own drawing lock has no
   counterpart here: the call only reports success. */
int LockWindowUpdate(void *hWndLock)
{
    (void)hWndLock;
    return 1;
}
