/* Stand-in for the MP3 codec behind msacm32.dll (ACM), the acm* calls that NAudio 1.10's
 * Mp3FileReader makes: the suggested PCM format is 16-bit at the MP3's rate and channels, and
 * each conversion hands the MP3 bytes on to libmpg123. Built by build.sh into libMsacm32.so, as NAudio writes the name. */
#include <mpg123.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include "waveformat.h"

typedef struct {
    uint32_t cbStruct;
    uint32_t fdwStatus;
    intptr_t dwUser;
    uint8_t *pbSrc;
    uint32_t cbSrcLength;
    uint32_t cbSrcLengthUsed;
    intptr_t dwSrcUser;
    uint8_t *pbDst;
    uint32_t cbDstLength;
    uint32_t cbDstLengthUsed;
    intptr_t dwDstUser;
} ACMSTREAMHEADER;

#define ACMERR_NOTPOSSIBLE 512
#define ACMSTREAMHEADER_STATUSF_DONE 0x00010000
#define ACMSTREAMHEADER_STATUSF_PREPARED 0x00020000

typedef struct {
    mpg123_handle *mh;
    uint32_t src_avg_bytes_per_sec;
    WAVEFORMATEX dst;
} acm_stream;

int acmFormatSuggest(void *driver, const WAVEFORMATEX *src, WAVEFORMATEX *dst, int size, int flags)
{
    memset(dst, 0, size);
    dst->wFormatTag = 1;                                  /* WAVE_FORMAT_PCM */
    dst->nChannels = src->nChannels;
    dst->nSamplesPerSec = src->nSamplesPerSec;
    dst->wBitsPerSample = 16;
    dst->nBlockAlign = dst->nChannels * 2;
    dst->nAvgBytesPerSec = dst->nSamplesPerSec * dst->nBlockAlign;
    return 0;
}

int acmStreamOpen(acm_stream **phas, void *driver, const WAVEFORMATEX *src, const WAVEFORMATEX *dst,
                  void *filter, intptr_t callback, intptr_t instance, int flags)
{
    if (src->wFormatTag != 0x55 || dst->wFormatTag != 1 || dst->wBitsPerSample != 16)
        return ACMERR_NOTPOSSIBLE;                        /* MPEG layer 3 to 16-bit PCM only */
    mpg123_init();
    mpg123_handle *mh = mpg123_new(NULL, NULL);
    if (!mh) return ACMERR_NOTPOSSIBLE;
    mpg123_format_none(mh);
    mpg123_format(mh, dst->nSamplesPerSec, dst->nChannels == 1 ? MPG123_MONO : MPG123_STEREO, MPG123_ENC_SIGNED_16);
    mpg123_open_feed(mh);
    acm_stream *as = calloc(1, sizeof *as);
    as->mh = mh;
    as->src_avg_bytes_per_sec = src->nAvgBytesPerSec ? src->nAvgBytesPerSec : 1000;
    as->dst = *dst;
    *phas = as;
    return 0;
}

int acmStreamSize(acm_stream *as, uint32_t input, uint32_t *output, int flags)
{
    /* twice the PCM that the input holds at the MP3's bit rate, and one more frame */
    *output = (uint32_t)((uint64_t)input * as->dst.nAvgBytesPerSec / as->src_avg_bytes_per_sec * 2) + 1152 * as->dst.nBlockAlign;
    return 0;
}

int acmStreamPrepareHeader(acm_stream *as, ACMSTREAMHEADER *hdr, int flags)
{
    hdr->fdwStatus |= ACMSTREAMHEADER_STATUSF_PREPARED;
    return 0;
}

int acmStreamUnprepareHeader(acm_stream *as, ACMSTREAMHEADER *hdr, int flags)
{
    hdr->fdwStatus &= ~ACMSTREAMHEADER_STATUSF_PREPARED;
    return 0;
}

int acmStreamConvert(acm_stream *as, ACMSTREAMHEADER *hdr, int flags)
{
    size_t done = 0, total = 0;
    const uint8_t *in = hdr->pbSrc;
    size_t in_size = hdr->cbSrcLength;
    int ret;
    do {
        ret = mpg123_decode(as->mh, in, in_size, hdr->pbDst + total, hdr->cbDstLength - total, &done);
        total += done;
        in = NULL;
        in_size = 0;
    } while ((ret == MPG123_NEW_FORMAT || (ret == MPG123_OK && done > 0)) && total < hdr->cbDstLength);
    hdr->cbSrcLengthUsed = hdr->cbSrcLength;
    hdr->cbDstLengthUsed = (uint32_t)total;
    hdr->fdwStatus |= ACMSTREAMHEADER_STATUSF_DONE;
    return 0;
}

int acmStreamClose(acm_stream *as, int flags)
{
    mpg123_delete(as->mh);
    free(as);
    return 0;
}
