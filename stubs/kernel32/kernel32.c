/*
 * Stand-in for the eight kernel32.dll functions that DraleNor's MemMappedFile calls
 * (CreateFileMapping, OpenFileMapping, MapViewOfFile, UnmapViewOfFile, CreateEvent,
 * SetEvent, WaitForSingleObject, CloseHandle), for Mono on Linux. Mono finds it for
 * DraleNor through the dllmap in DraleNor.exe.config.
 *
 * A named object (a paging-file mapping or an event) is a file in /dev/shm that every
 * process holding a handle to it keeps a shared flock on; it exists only while some
 * process holds it: the last CloseHandle (at the latest when the process exits) removes
 * the file, and a file that nobody holds (left by a crash) counts as absent and is emptied
 * or removed by the next caller.
 * An event is a process-shared mutex, condition and flag kept in such a file. Names live per user and
 * per X display, as Windows names live per session.
 */
#define _GNU_SOURCE
#include <errno.h>
#include <fcntl.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/file.h>
#include <sys/mman.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

#define WAIT_OBJECT_0 0x00000000u
#define WAIT_TIMEOUT 0x00000102u
#define WAIT_FAILED 0xFFFFFFFFu
#define INFINITE 0xFFFFFFFFu

enum kind { MAPPING, EVENT };

typedef struct {
	enum kind kind;
	int fd;
	void *mem;	/* the event's shared state */
	char path[256];
} handle_t;

typedef struct {
	pthread_mutex_t mutex;
	pthread_cond_t cond;
	int manual_reset;
	int signaled;
} event_t;

typedef struct view {
	void *addr;
	size_t length;
	struct view *next;
} view_t;

/* A handle is an index into this table, so a closed handle fails instead of pointing at
 * freed memory. */
static handle_t *handles[256];
static view_t *views;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

static void object_path(char *path, size_t size, const char *name)
{
	const char *display = getenv("DISPLAY");
	int n = snprintf(path, size, "/dev/shm/kernel32-%u-%s-%s", (unsigned) getuid(), display ? display : "", name);
	for (char *p = path + strlen("/dev/shm/"); p < path + n && *p; p++)
		if (*p == '/')
			*p = '_';
}

/* Opens the named object and takes a shared lock on it. Returns the fd and sets *created
 * when it did not exist (nobody held it); then the caller holds an exclusive lock to set it
 * up, and the object is emptied. Returns -1 when it does not exist and create is 0. */
static int object_open(const char *path, int create, int *created)
{
	for (;;) {
		int fd = open(path, O_RDWR | (create ? O_CREAT : 0) | O_CLOEXEC, 0600);
		if (fd < 0)
			return -1;
		*created = 0;
		if (flock(fd, LOCK_EX | LOCK_NB) == 0) {
			/* Nobody holds it: it is new or left over from a crash. */
			if (!create) {
				unlink(path);
				close(fd);
				return -1;
			}
			*created = 1;
			ftruncate(fd, 0);
		} else {
			flock(fd, LOCK_SH);
		}
		/* A last holder may have removed the file between open and flock. */
		struct stat a, b;
		if (fstat(fd, &a) == 0 && stat(path, &b) == 0 && a.st_ino == b.st_ino && a.st_dev == b.st_dev)
			return fd;
		close(fd);
	}
}

static void *handle_new(enum kind kind, int fd, const char *path, void *mem)
{
	handle_t *h = calloc(1, sizeof(handle_t));
	h->kind = kind;
	h->fd = fd;
	h->mem = mem;
	memcpy(h->path, path, sizeof(h->path));
	pthread_mutex_lock(&lock);
	for (size_t i = 0; i < sizeof(handles) / sizeof(handles[0]); i++)
		if (handles[i] == NULL) {
			handles[i] = h;
			pthread_mutex_unlock(&lock);
			return (void *) (i + 1);
		}
	pthread_mutex_unlock(&lock);
	close(fd);
	free(h);
	return NULL;
}

static handle_t *handle_get(void *handle, enum kind kind)
{
	uintptr_t i = (uintptr_t) handle - 1;
	handle_t *h = NULL;
	pthread_mutex_lock(&lock);
	if (i < sizeof(handles) / sizeof(handles[0]) && handles[i] != NULL && handles[i]->kind == kind)
		h = handles[i];
	pthread_mutex_unlock(&lock);
	return h;
}

void *CreateFileMapping(void *hFile, void *lpAttributes, uint32_t flProtect, uint32_t dwMaximumSizeHigh, uint32_t dwMaximumSizeLow, const char *lpName)
{
	char path[256];
	int created;
	/* Only mappings backed by the paging file (no file handle) with a name. */
	if (hFile != (void *) -1 || lpName == NULL)
		return NULL;
	object_path(path, sizeof(path), lpName);
	int fd = object_open(path, 1, &created);
	if (fd < 0)
		return NULL;
	if (created) {
		ftruncate(fd, ((off_t) dwMaximumSizeHigh << 32) | dwMaximumSizeLow);
		flock(fd, LOCK_SH);
	}
	return handle_new(MAPPING, fd, path, NULL);
}

void *OpenFileMapping(uint32_t dwDesiredAccess, int bInheritHandle, const char *lpName)
{
	char path[256];
	int created;
	if (lpName == NULL)
		return NULL;
	object_path(path, sizeof(path), lpName);
	int fd = object_open(path, 0, &created);
	return fd < 0 ? NULL : handle_new(MAPPING, fd, path, NULL);
}

void *MapViewOfFile(void *hFileMappingObject, uint32_t dwDesiredAccess, uint32_t dwFileOffsetHigh, uint32_t dwFileOffsetLow, uint32_t dwNumberOfBytesToMap)
{
	handle_t *h = handle_get(hFileMappingObject, MAPPING);
	struct stat st;
	off_t offset = ((off_t) dwFileOffsetHigh << 32) | dwFileOffsetLow;
	if (h == NULL || fstat(h->fd, &st) != 0 || offset >= st.st_size)
		return NULL;
	size_t length = dwNumberOfBytesToMap ? dwNumberOfBytesToMap : (size_t) (st.st_size - offset);
	void *addr = mmap(NULL, length, PROT_READ | PROT_WRITE, MAP_SHARED, h->fd, offset);
	if (addr == MAP_FAILED)
		return NULL;
	view_t *v = malloc(sizeof(view_t));
	v->addr = addr;
	v->length = length;
	pthread_mutex_lock(&lock);
	v->next = views;
	views = v;
	pthread_mutex_unlock(&lock);
	return addr;
}

int UnmapViewOfFile(void *lpBaseAddress)
{
	pthread_mutex_lock(&lock);
	for (view_t **p = &views; *p; p = &(*p)->next) {
		view_t *v = *p;
		if (v->addr == lpBaseAddress) {
			*p = v->next;
			pthread_mutex_unlock(&lock);
			munmap(v->addr, v->length);
			free(v);
			return 1;
		}
	}
	pthread_mutex_unlock(&lock);
	return 0;
}

void *CreateEvent(void *lpEventAttributes, int bManualReset, int bInitialState, const char *lpName)
{
	char path[256];
	int created;
	if (lpName == NULL)
		return NULL;
	object_path(path, sizeof(path), lpName);
	int fd = object_open(path, 1, &created);
	if (fd < 0)
		return NULL;
	if (created)
		ftruncate(fd, sizeof(event_t));
	event_t *e = mmap(NULL, sizeof(event_t), PROT_READ | PROT_WRITE, MAP_SHARED, fd, 0);
	if (e == MAP_FAILED) {
		close(fd);
		return NULL;
	}
	if (created) {
		pthread_mutexattr_t ma;
		pthread_mutexattr_init(&ma);
		pthread_mutexattr_setpshared(&ma, PTHREAD_PROCESS_SHARED);
		pthread_mutexattr_setrobust(&ma, PTHREAD_MUTEX_ROBUST);
		pthread_mutex_init(&e->mutex, &ma);
		pthread_condattr_t ca;
		pthread_condattr_init(&ca);
		pthread_condattr_setpshared(&ca, PTHREAD_PROCESS_SHARED);
		pthread_condattr_setclock(&ca, CLOCK_MONOTONIC);
		pthread_cond_init(&e->cond, &ca);
		e->manual_reset = bManualReset;
		e->signaled = bInitialState;
		flock(fd, LOCK_SH);
	}
	void *h = handle_new(EVENT, fd, path, e);
	if (h == NULL)
		munmap(e, sizeof(event_t));
	return h;
}

static void event_lock(event_t *e)
{
	/* A holder that died inside the lock leaves the flag as it was. */
	if (pthread_mutex_lock(&e->mutex) == EOWNERDEAD)
		pthread_mutex_consistent(&e->mutex);
}

int SetEvent(void *hEvent)
{
	handle_t *h = handle_get(hEvent, EVENT);
	if (h == NULL)
		return 0;
	event_t *e = h->mem;
	event_lock(e);
	e->signaled = 1;
	if (e->manual_reset)
		pthread_cond_broadcast(&e->cond);
	else
		pthread_cond_signal(&e->cond);
	pthread_mutex_unlock(&e->mutex);
	return 1;
}

uint32_t WaitForSingleObject(void *hHandle, uint32_t dwMilliseconds)
{
	handle_t *h = handle_get(hHandle, EVENT);
	if (h == NULL)
		return WAIT_FAILED;
	event_t *e = h->mem;
	struct timespec deadline;
	clock_gettime(CLOCK_MONOTONIC, &deadline);
	deadline.tv_sec += dwMilliseconds / 1000;
	deadline.tv_nsec += (long) (dwMilliseconds % 1000) * 1000000;
	if (deadline.tv_nsec >= 1000000000) {
		deadline.tv_sec++;
		deadline.tv_nsec -= 1000000000;
	}
	event_lock(e);
	while (!e->signaled) {
		int rc = dwMilliseconds == INFINITE ? pthread_cond_wait(&e->cond, &e->mutex) : pthread_cond_timedwait(&e->cond, &e->mutex, &deadline);
		if (rc == EOWNERDEAD)
			pthread_mutex_consistent(&e->mutex);
		else if (rc == ETIMEDOUT)
			break;
	}
	uint32_t result = e->signaled ? WAIT_OBJECT_0 : WAIT_TIMEOUT;
	if (e->signaled && !e->manual_reset)
		e->signaled = 0;
	pthread_mutex_unlock(&e->mutex);
	return result;
}

int CloseHandle(void *hObject)
{
	uintptr_t i = (uintptr_t) hObject - 1;
	handle_t *h = NULL;
	pthread_mutex_lock(&lock);
	if (i < sizeof(handles) / sizeof(handles[0])) {
		h = handles[i];
		handles[i] = NULL;
	}
	pthread_mutex_unlock(&lock);
	if (h == NULL)
		return 0;
	if (h->mem)
		munmap(h->mem, sizeof(event_t));
	/* The last holder removes the object. */
	if (flock(h->fd, LOCK_EX | LOCK_NB) == 0)
		unlink(h->path);
	close(h->fd);
	free(h);
	return 1;
}

/* At exit a process lets go of the handles it still holds, as Windows closes them. */
__attribute__((destructor)) static void close_all(void)
{
	for (size_t i = 0; i < sizeof(handles) / sizeof(handles[0]); i++)
		if (handles[i] != NULL)
			CloseHandle((void *) (i + 1));
}
