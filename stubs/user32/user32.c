/* Stand-in for User32's SendMessage, which this machine lacks. The AlririoLib stand-in registers
 * its own SendMessage here, so a call through this library reaches the same window. */
#include <stdint.h>

typedef int (*send_message_handler)(intptr_t hWnd, int msg, int wParam, int lParam);

static send_message_handler handler;

void RegisterSendMessage(send_message_handler h)
{
    handler = h;
}

int SendMessage(intptr_t hWnd, int msg, int wParam, int lParam)
{
    return handler ? handler(hWnd, msg, wParam, lParam) : 0;
}
