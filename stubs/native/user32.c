/* 替身：Windows user32.dll 中程序用到的函数（MessageBox、SendMessageA、ReleaseCapture、
   RegisterDeviceNotification、UnregisterDeviceNotification）的替代，构建为 libUser32.so / libuser32.so。 */
#include <stdio.h>

/* 消息框：把标题和内容写到标准错误，返回 IDOK（1） */
int MessageBox(void *hwnd, const char *text, const char *caption, int type)
{
    fprintf(stderr, "%s: %s\n", caption ? caption : "", text ? text : "");
    fflush(stderr);
    return 1;
}

int MessageBoxA(void *hwnd, const char *text, const char *caption, int type)
{
    return MessageBox(hwnd, text, caption, type);
}

/* 发送窗口消息：无窗口系统消息可发，返回 0 */
int SendMessageA(int hwnd, int msg, int wparam, int lparam)
{
    return 0;
}

/* 释放鼠标捕获：返回成功 */
int ReleaseCapture(void)
{
    return 1;
}

static int notification;

/* 注册设备通知：返回一个非空的通知句柄 */
void *RegisterDeviceNotification(void *recipient)
{
    return &notification;
}

/* 注销设备通知：返回成功 */
unsigned int UnregisterDeviceNotification(void *handle)
{
    return 1;
}
