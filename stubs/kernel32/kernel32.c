/* Stand-in for kernel32's console functions (Windows only), loaded by Mono for "kernel32.dll":
   attaching to a process's console and sending it Ctrl+C becomes SIGINT to that process. */
#include <signal.h>
#include <sys/types.h>

static pid_t attached;

int AttachConsole(unsigned int processId)
{
    attached = (pid_t)processId;
    return kill(attached, 0) == 0;
}

int GenerateConsoleCtrlEvent(unsigned int ctrlEvent, unsigned int processGroupId)
{
    return attached != 0 && kill(attached, SIGINT) == 0;
}

int FreeConsole(void)
{
    attached = 0;
    return 1;
}

int SetConsoleCtrlHandler(void *handler, int add)
{
    return 1;
}
