/*
 * comstub.c - a stand-in for Windows' COM runtime (ole32.dll) and thread message
 * queue (user32.dll, kernel32.dll's GetCurrentThreadId), so the gateway runs under
 * Mono on Linux. Class objects are kept in this process only; there are no windows,
 * so messages are only ever posted to threads.
 *
 * Built by OutlookPresenceGw.csproj into libcomstub.so; App.config maps ole32.dll,
 * user32.dll and kernel32.dll's GetCurrentThreadId to it.
 */
#define _GNU_SOURCE
#include <pthread.h>
#include <stdint.h>
#include <string.h>
#include <sys/syscall.h>
#include <time.h>
#include <unistd.h>

typedef int32_t HRESULT;
typedef uint32_t DWORD;
typedef uint32_t UINT;
typedef uintptr_t WPARAM;
typedef intptr_t LPARAM;
typedef struct { uint32_t d1; uint16_t d2, d3; uint8_t d4[8]; } GUID;
typedef struct { void **vtbl; } IUnknown; /* only the vtable pointer is used */
typedef struct { int x, y; } POINT;
typedef struct {
    void *hwnd;
    UINT message;
    WPARAM wParam;
    LPARAM lParam;
    DWORD time;
    POINT pt;
} MSG;

#define S_OK                  0
#define E_INVALIDARG          ((HRESULT)0x80070057)
#define E_OUTOFMEMORY         ((HRESULT)0x8007000E)
#define CO_E_OBJNOTREG        ((HRESULT)0x800401FB)
#define REGDB_E_CLASSNOTREG   ((HRESULT)0x80040154)
#define WM_QUIT               0x0012

typedef uint32_t (*AddRefFn)(IUnknown *);
typedef uint32_t (*ReleaseFn)(IUnknown *);
typedef HRESULT (*CreateInstanceFn)(IUnknown *, IUnknown *, const GUID *, void **);

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

/* ---- class objects ---- */

#define MAX_CLASSES 16

static struct { DWORD cookie; GUID clsid; IUnknown *obj; } classes[MAX_CLASSES];
static DWORD next_cookie = 1;

HRESULT CoRegisterClassObject(const GUID *rclsid, IUnknown *pUnk, DWORD clsctx, DWORD flags, DWORD *cookie)
{
    HRESULT hr = E_OUTOFMEMORY;
    int i;

    if (!rclsid || !pUnk || !cookie)
        return E_INVALIDARG;
    *cookie = 0;
    pthread_mutex_lock(&lock);
    for (i = 0; i < MAX_CLASSES; i++) {
        if (classes[i].cookie == 0) {
            ((AddRefFn)pUnk->vtbl[1])(pUnk);
            classes[i].cookie = next_cookie++;
            classes[i].clsid = *rclsid;
            classes[i].obj = pUnk;
            *cookie = classes[i].cookie;
            hr = S_OK;
            break;
        }
    }
    pthread_mutex_unlock(&lock);
    return hr;
}

HRESULT CoResumeClassObjects(void)
{
    return S_OK;
}

HRESULT CoRevokeClassObject(DWORD cookie)
{
    IUnknown *obj = NULL;
    int i;

    pthread_mutex_lock(&lock);
    for (i = 0; cookie != 0 && i < MAX_CLASSES; i++) {
        if (classes[i].cookie == cookie) {
            obj = classes[i].obj;
            memset(&classes[i], 0, sizeof classes[i]);
            break;
        }
    }
    pthread_mutex_unlock(&lock);
    if (!obj)
        return CO_E_OBJNOTREG;
    ((ReleaseFn)obj->vtbl[2])(obj);
    return S_OK;
}

HRESULT CoCreateInstance(const GUID *rclsid, IUnknown *outer, DWORD ctx, const GUID *riid, void **ppv)
{
    IUnknown *factory = NULL;
    HRESULT hr;
    int i;

    if (!rclsid || !riid || !ppv)
        return E_INVALIDARG;
    *ppv = NULL;
    pthread_mutex_lock(&lock);
    for (i = 0; i < MAX_CLASSES; i++) {
        if (classes[i].cookie != 0 && memcmp(&classes[i].clsid, rclsid, sizeof(GUID)) == 0) {
            factory = classes[i].obj;
            ((AddRefFn)factory->vtbl[1])(factory);
            break;
        }
    }
    pthread_mutex_unlock(&lock);
    if (!factory)
        return REGDB_E_CLASSNOTREG;
    /* Called without the lock held: under Mono a managed exception thrown by the
       factory may unwind straight through this frame. */
    hr = ((CreateInstanceFn)factory->vtbl[3])(factory, outer, riid, ppv);
    ((ReleaseFn)factory->vtbl[2])(factory);
    return hr;
}

/* ---- thread message queues ---- */

#define MAX_THREADS 16
#define MAX_MSGS 64

static struct queue {
    DWORD tid;
    unsigned head, count;
    MSG msgs[MAX_MSGS];
    pthread_cond_t cond;
} queues[MAX_THREADS];

DWORD GetCurrentThreadId(void)
{
    return (DWORD)syscall(SYS_gettid);
}

/* Finds the queue of a thread, creating it if asked. Call with the lock held. */
static struct queue *find_queue(DWORD tid, int create)
{
    int i;

    for (i = 0; i < MAX_THREADS; i++)
        if (queues[i].tid == tid)
            return &queues[i];
    if (!create)
        return NULL;
    for (i = 0; i < MAX_THREADS; i++) {
        if (queues[i].tid == 0) {
            queues[i].tid = tid;
            queues[i].head = queues[i].count = 0;
            pthread_cond_init(&queues[i].cond, NULL);
            return &queues[i];
        }
    }
    return NULL;
}

/* Copies the oldest message out, removing it if asked. Call with the lock held. */
static void take_message(struct queue *q, MSG *msg, int remove)
{
    *msg = q->msgs[q->head];
    if (remove) {
        q->head = (q->head + 1) % MAX_MSGS;
        q->count--;
    }
}

int GetMessage(MSG *msg, void *hwnd, UINT filterMin, UINT filterMax)
{
    struct queue *q;

    if (!msg)
        return -1;
    pthread_mutex_lock(&lock);
    q = find_queue(GetCurrentThreadId(), 1);
    if (!q) {
        pthread_mutex_unlock(&lock);
        return -1;
    }
    /* Mono's Environment.Exit waits for every thread to come back to managed code, which a
     * thread blocked here never would: an empty wait of 100 ms hands back WM_NULL instead. */
    if (q->count == 0) {
        struct timespec until;
        clock_gettime(CLOCK_REALTIME, &until);
        until.tv_nsec += 100000000;
        if (until.tv_nsec >= 1000000000) {
            until.tv_sec++;
            until.tv_nsec -= 1000000000;
        }
        while (q->count == 0 && pthread_cond_timedwait(&q->cond, &lock, &until) == 0)
            ;
    }
    if (q->count == 0)
        memset(msg, 0, sizeof *msg);
    else
        take_message(q, msg, 1);
    pthread_mutex_unlock(&lock);
    return msg->message == WM_QUIT ? 0 : 1;
}

int GetMessageW(MSG *msg, void *hwnd, UINT filterMin, UINT filterMax)
{
    return GetMessage(msg, hwnd, filterMin, filterMax);
}

int PeekMessage(MSG *msg, void *hwnd, UINT filterMin, UINT filterMax, UINT remove)
{
    struct queue *q;
    int found = 0;

    if (!msg)
        return 0;
    pthread_mutex_lock(&lock);
    q = find_queue(GetCurrentThreadId(), 0);
    if (q && q->count > 0) {
        take_message(q, msg, remove & 1);
        found = 1;
    }
    pthread_mutex_unlock(&lock);
    return found;
}

int PostThreadMessage(DWORD threadId, UINT message, WPARAM wParam, LPARAM lParam)
{
    struct queue *q;
    MSG *m;
    int ok = 0;

    pthread_mutex_lock(&lock);
    q = find_queue(threadId, 1);
    if (q && q->count < MAX_MSGS) {
        m = &q->msgs[(q->head + q->count) % MAX_MSGS];
        memset(m, 0, sizeof *m);
        m->message = message;
        m->wParam = wParam;
        m->lParam = lParam;
        q->count++;
        pthread_cond_signal(&q->cond);
        ok = 1;
    }
    pthread_mutex_unlock(&lock);
    return ok;
}

int TranslateMessage(const MSG *msg)
{
    return 0;
}

intptr_t DispatchMessage(const MSG *msg)
{
    return 0;
}
