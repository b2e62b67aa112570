/* Stand-in for the sound card behind winmm.dll: the waveOut calls that NAudio 1.10's WaveOut
 * makes with a function callback. A worker thread takes the written buffers in order, holds
 * each for its play time (bytes / average bytes per second of the opened format), appends its
 * bytes to the file named by WINMM_OUT when that is set, marks it done and calls the callback
 * with WOM_DONE. Built by build.sh into libwinmm.so. */
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <time.h>
#include "waveformat.h"

#define WOM_DONE 0x3BD
#define WHDR_DONE 0x01
#define WHDR_PREPARED 0x02
#define WHDR_INQUEUE 0x10
#define QUEUE_SIZE 64

typedef struct {
    char *lpData;
    uint32_t dwBufferLength;
    uint32_t dwBytesRecorded;
    intptr_t dwUser;
    uint32_t dwFlags;
    uint32_t dwLoops;
    void *lpNext;
    intptr_t reserved;
} WAVEHDR;

typedef void (*wave_callback)(void *hwo, uint32_t msg, intptr_t instance, WAVEHDR *hdr, intptr_t reserved);

typedef struct {
    wave_callback callback;
    intptr_t instance;
    uint32_t avg_bytes_per_sec;
    WAVEHDR *queue[QUEUE_SIZE];
    int head, count, closing, generation;
    pthread_mutex_t lock;
    pthread_cond_t wake;
    pthread_t worker;
} wave_out;

static void *play(void *arg)
{
    wave_out *wo = arg;
    pthread_mutex_lock(&wo->lock);
    for (;;) {
        while (wo->count == 0 && !wo->closing)
            pthread_cond_wait(&wo->wake, &wo->lock);
        if (wo->closing) break;
        WAVEHDR *hdr = wo->queue[wo->head];
        int generation = wo->generation;
        pthread_mutex_unlock(&wo->lock);

        double seconds = wo->avg_bytes_per_sec ? (double)hdr->dwBufferLength / wo->avg_bytes_per_sec : 0;
        struct timespec ts = { (time_t)seconds, (long)((seconds - (time_t)seconds) * 1e9) };
        nanosleep(&ts, NULL);

        pthread_mutex_lock(&wo->lock);
        if (wo->closing) break;
        if (generation != wo->generation) continue;   /* waveOutReset took the buffer back */
        wo->head = (wo->head + 1) % QUEUE_SIZE;
        wo->count--;
        const char *out = getenv("WINMM_OUT");
        if (out && *out) {
            FILE *f = fopen(out, "ab");
            if (f) {
                fwrite(hdr->lpData, 1, hdr->dwBufferLength, f);
                fclose(f);
            }
        }
        hdr->dwFlags = (hdr->dwFlags & ~WHDR_INQUEUE) | WHDR_DONE;
        pthread_mutex_unlock(&wo->lock);
        /* no lock held: the callback writes the next buffer */
        wo->callback(wo, WOM_DONE, wo->instance, hdr, 0);
        pthread_mutex_lock(&wo->lock);
    }
    pthread_mutex_unlock(&wo->lock);
    return NULL;
}

int waveOutOpen(wave_out **phwo, intptr_t device, const WAVEFORMATEX *format,
                wave_callback callback, intptr_t instance, int flags)
{
    wave_out *wo = calloc(1, sizeof *wo);
    wo->callback = callback;
    wo->instance = instance;
    wo->avg_bytes_per_sec = format->nAvgBytesPerSec;
    pthread_mutex_init(&wo->lock, NULL);
    pthread_cond_init(&wo->wake, NULL);
    pthread_create(&wo->worker, NULL, play, wo);
    *phwo = wo;
    return 0;
}

int waveOutPrepareHeader(wave_out *wo, WAVEHDR *hdr, int size)
{
    hdr->dwFlags |= WHDR_PREPARED;
    return 0;
}

int waveOutUnprepareHeader(wave_out *wo, WAVEHDR *hdr, int size)
{
    hdr->dwFlags &= ~WHDR_PREPARED;
    return 0;
}

int waveOutWrite(wave_out *wo, WAVEHDR *hdr, int size)
{
    pthread_mutex_lock(&wo->lock);
    if (wo->count == QUEUE_SIZE) {
        pthread_mutex_unlock(&wo->lock);
        return 1;
    }
    hdr->dwFlags = (hdr->dwFlags & ~WHDR_DONE) | WHDR_INQUEUE;
    wo->queue[(wo->head + wo->count) % QUEUE_SIZE] = hdr;
    wo->count++;
    pthread_cond_signal(&wo->wake);
    pthread_mutex_unlock(&wo->lock);
    return 0;
}

int waveOutReset(wave_out *wo)
{
    pthread_mutex_lock(&wo->lock);
    for (; wo->count > 0; wo->count--, wo->head = (wo->head + 1) % QUEUE_SIZE)
        wo->queue[wo->head]->dwFlags = (wo->queue[wo->head]->dwFlags & ~WHDR_INQUEUE) | WHDR_DONE;
    wo->generation++;
    pthread_mutex_unlock(&wo->lock);
    return 0;
}

int waveOutClose(wave_out *wo)
{
    pthread_mutex_lock(&wo->lock);
    wo->closing = 1;
    pthread_cond_signal(&wo->wake);
    pthread_mutex_unlock(&wo->lock);
    pthread_join(wo->worker, NULL);
    free(wo);
    return 0;
}
