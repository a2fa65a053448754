/*
 * Stand-in for nfcapi.dll, the NFC reader maker's native API that nfc.Provider.Ixtanex calls
 * (built as libnfcapi.so, which is what Mono loads for it). There is no reader here: this library
 * simulates one reader, a PN532, with one card in its field, and only the calls the provider makes.
 *
 * The card is read from the text file named by $NFCAPI_CARD each time a listener registers:
 *   type mifare1k | mifare4k | ultralight | desfire | iso14443b | jewel
 *   uid  04A1B2C3                         (hex)
 *   mem  <byte offset> <hex bytes>        (card memory, zero elsewhere)
 *   ndef <hex bytes>                      (the NDEF message the card holds, if any)
 * Mifare Classic keys are those in each sector trailer of that memory; Ultralight pages are 4 bytes;
 * DESFire and ISO 14443-B cards answer READ BINARY / UPDATE BINARY on their memory. Writes change
 * only the listener's copy of the card, never the file. Deleting the file takes the card away: each
 * listener it was reported to gets the removal event.
 * A host card emulation listener meets a simulated reader: it waits for the file named by
 * $NFCAPI_READER (one command APDU in hex a line), sends each command to the emulation and writes
 * the answers, one a line, to the same name plus ".out"; then the reader leaves the field, which the
 * listener hears as the removal event.
 * A peer-to-peer listener or connection meets another NFC device, the peer of $NFCAPI_PEER (see
 * the end of this file).
 */
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

enum { SUCCESS = 0, FAILED = 1, LOW_LAYER_NOT_FOUND = 2, ALREADY_INITIALIZED = 3, INVALID_HANDLE = 5,
       INVALID_PARAMETER = 6, AUTHENTICATION_FAILED = 8, NOT_SUPPORTED = 10, INVALID_STATE = 11 };
enum { EV_TAG_DETECTED = 1, EV_TAG_REMOVED = 2, EV_READER_REQUEST = 12 };
/* listen mask bits and tag type bits, as NfcNative declares them */
enum { LISTEN_14443A = 0x1, LISTEN_14443B = 0x2, LISTEN_JEWEL = 0x400, LISTEN_NDEF = 0x8000,
       LISTEN_HOST_CE = 0x100000 | 0x200000 };
enum { LISTEN_P2P = 0x1000 | 0x2000 };
#define TAG_NDEF 0x80000000u
#define MEM_SIZE 4096

typedef void (*event_cb)(void *ctx, int ev, void *listener_ctx, void *param);

typedef struct reader { event_cb cb; void *ctx; int alive; } reader;

typedef struct listener {
    reader *rd;
    char card[4096];
    void *ctx;
    uint32_t mask, type;
    uint8_t uid[16];
    uint16_t uid_len, ndef_len, resp_len;
    int has_ndef, auth_sector, active;
    uint8_t mem[MEM_SIZE], ndef[MEM_SIZE], resp[1024];
    pthread_t thread;
} listener;

#pragma pack(push, 1)
typedef struct { uint32_t type; uint8_t uid[16]; uint16_t uid_len, transfer_offset; } tag_indication;
#pragma pack(pop)
typedef struct { const uint8_t *data; uint16_t length; } ce_data_indication;

static const struct { const char *name; uint32_t type, listen; int size; } card_types[] = {
    { "mifare1k", 0x10, LISTEN_14443A, 1024 }, { "mifare4k", 0x20, LISTEN_14443A, 4096 },
    { "ultralight", 0x40, LISTEN_14443A, 64 }, { "desfire", 0x80, LISTEN_14443A, MEM_SIZE },
    { "iso14443b", 0x2, LISTEN_14443B, MEM_SIZE }, { "jewel", 0x400, LISTEN_JEWEL, 120 },
};
static int initialized;
static pthread_mutex_t events = PTHREAD_MUTEX_INITIALIZER;

/* Events reach the reader's callbacks one at a time, as from the native API's one event thread. */
static void raise_event(event_cb cb, void *ctx, int ev, void *listener_ctx, void *param)
{
    pthread_mutex_lock(&events);
    cb(ctx, ev, listener_ctx, param);
    pthread_mutex_unlock(&events);
}

static int card_index(uint32_t type)
{
    for (int i = 0; i < (int)(sizeof card_types / sizeof card_types[0]); i++)
        if (card_types[i].type == type) return i;
    return -1;
}

/* Reads hex digits from text into out, skipping anything else; returns the byte count. */
static int parse_hex(const char *text, uint8_t *out, int max)
{
    int n = 0, half = -1;
    for (; *text && n < max; text++) {
        int v = (*text >= '0' && *text <= '9') ? *text - '0'
              : (*text >= 'a' && *text <= 'f') ? *text - 'a' + 10
              : (*text >= 'A' && *text <= 'F') ? *text - 'A' + 10 : -1;
        if (v < 0) continue;
        if (half < 0) half = v; else { out[n++] = (uint8_t)(half << 4 | v); half = -1; }
    }
    return n;
}

static void load_card(listener *l)
{
    const char *path = getenv("NFCAPI_CARD");
    FILE *f = path ? fopen(path, "r") : NULL;
    char line[3 * MEM_SIZE], word[16], *rest;
    int offset, skip;
    if (!f) return;
    snprintf(l->card, sizeof l->card, "%s", path);
    while (fgets(line, sizeof line, f)) {
        if (sscanf(line, "%15s %n", word, &skip) < 1) continue;
        rest = line + skip;
        if (!strcmp(word, "type")) {
            for (int i = 0; i < (int)(sizeof card_types / sizeof card_types[0]); i++)
                if (!strncmp(rest, card_types[i].name, strlen(card_types[i].name)))
                    l->type = card_types[i].type;
        } else if (!strcmp(word, "uid")) {
            l->uid_len = (uint16_t)parse_hex(rest, l->uid, sizeof l->uid);
        } else if (!strcmp(word, "mem") && sscanf(rest, "%d %n", &offset, &skip) == 1
                   && offset >= 0 && offset < MEM_SIZE) {
            parse_hex(rest + skip, l->mem + offset, MEM_SIZE - offset);
        } else if (!strcmp(word, "ndef")) {
            l->ndef_len = (uint16_t)parse_hex(rest, l->ndef, MEM_SIZE);
            l->has_ndef = 1;
        }
    }
    fclose(f);
}

/* The card enters the field, then leaves it when its file is deleted: both reported to the
 * listener from this thread. */
static void *report_tag(void *arg)
{
    listener *l = arg;
    tag_indication ind = { l->type, { 0 }, l->uid_len, 0 };
    memcpy(ind.uid, l->uid, sizeof ind.uid);
    if (l->mask & LISTEN_NDEF) ind.type |= TAG_NDEF;
    if (l->active) raise_event(l->rd->cb, l->rd->ctx, EV_TAG_DETECTED, l->ctx, &ind);
    while (l->active && l->rd->alive && access(l->card, F_OK) == 0) usleep(50000);
    if (l->active && l->rd->alive) raise_event(l->rd->cb, l->rd->ctx, EV_TAG_REMOVED, l->ctx, NULL);
    return NULL;
}

/* The simulated reader talks to a host card emulation listener, then leaves. */
static void *run_reader(void *arg)
{
    listener *l = arg;
    const char *path = getenv("NFCAPI_READER");
    char line[2 * 1024 + 64], out[4096], tmp[4096];
    uint8_t apdu[1024];
    FILE *f = NULL, *o;
    do usleep(50000); while (l->active && l->rd->alive && !(f = fopen(path, "r")));
    if (!f) return NULL;
    snprintf(out, sizeof out, "%s.out", path);
    snprintf(tmp, sizeof tmp, "%s.tmp", path);
    o = fopen(tmp, "w");
    while (o && l->active && l->rd->alive && fgets(line, sizeof line, f)) {
        ce_data_indication ind = { apdu, (uint16_t)parse_hex(line, apdu, sizeof apdu) };
        if (ind.length == 0) continue;
        l->resp_len = 0;
        raise_event(l->rd->cb, l->rd->ctx, EV_READER_REQUEST, l->ctx, &ind);
        for (int i = 0; i < l->resp_len; i++) fprintf(o, "%02X", l->resp[i]);
        fputc('\n', o);
    }
    fclose(f);
    if (o) { fclose(o); rename(tmp, out); }
    if (l->active && l->rd->alive) raise_event(l->rd->cb, l->rd->ctx, EV_TAG_REMOVED, l->ctx, NULL);
    return NULL;
}

/* The reader is a PN532: a parameter (UTF-16) asking for another reader type finds no low layer. */
int nfcInitialize(const uint16_t *param)
{
    char text[64] = "";
    for (int i = 0; param && param[i] && i < 63; i++) text[i] = (char)param[i];
    if (strstr(text, "ReaderType=") && !strstr(text, "ReaderType=PN532")) return LOW_LAYER_NOT_FOUND;
    if (initialized) return ALREADY_INITIALIZED;
    initialized = 1;
    return SUCCESS;
}

int nfcDone(void)
{
    initialized = 0;
    return SUCCESS;
}

int nfcCreate(void *ctx, event_cb cb, reader **out)
{
    reader *rd;
    if (!initialized) return INVALID_STATE;
    if (!cb || !out) return INVALID_PARAMETER;
    rd = calloc(1, sizeof *rd);
    rd->cb = cb;
    rd->ctx = ctx;
    rd->alive = 1;
    *out = rd;
    return SUCCESS;
}

/* Stays allocated: its listeners may still be unregistered afterwards. */
int nfcDestroy(reader *rd)
{
    if (!rd) return INVALID_HANDLE;
    rd->alive = 0;
    return SUCCESS;
}

/* One controller, then the 32-bit mask of what it listens for, packed. */
int nfcGetCapabilities(reader *rd, uint8_t *caps, uint16_t size)
{
    uint16_t controllers = 1;
    uint32_t mask = LISTEN_14443A | LISTEN_14443B | LISTEN_JEWEL | LISTEN_P2P;
    if (!rd) return INVALID_HANDLE;
    if (size < 6) return INVALID_PARAMETER;
    memcpy(caps, &controllers, 2);
    memcpy(caps + 2, &mask, 4);
    return SUCCESS;
}

static void *detect_peer(void *arg);

int nfcRegisterListener(reader *rd, void *ctx, uint16_t controller, uint32_t mask, void *param,
                        listener **out)
{
    listener *l;
    int card;
    (void)controller; (void)param;
    if (!rd) return INVALID_HANDLE;
    if (!(mask & (LISTEN_14443A | LISTEN_14443B | LISTEN_JEWEL | LISTEN_NDEF | LISTEN_HOST_CE | LISTEN_P2P)))
        return NOT_SUPPORTED;
    l = calloc(1, sizeof *l);
    l->rd = rd;
    l->ctx = ctx;
    l->mask = mask;
    l->auth_sector = -1;
    l->active = 1;
    load_card(l);
    card = card_index(l->type);
    if ((mask & LISTEN_HOST_CE) && getenv("NFCAPI_READER"))
        pthread_create(&l->thread, NULL, run_reader, l);
    else if ((mask & LISTEN_P2P) && getenv("NFCAPI_PEER"))
        pthread_create(&l->thread, NULL, detect_peer, l);
    else if (card >= 0 && (mask & card_types[card].listen) && (!(mask & LISTEN_NDEF) || l->has_ndef))
        pthread_create(&l->thread, NULL, report_tag, l);
    *out = l;
    return SUCCESS;
}

int nfcUnregisterListener(listener *l)
{
    if (!l) return INVALID_HANDLE;
    l->active = 0;
    if (l->thread) pthread_join(l->thread, NULL);
    free(l);
    return SUCCESS;
}

static int mifare_sector(int block)
{
    return block < 128 ? block / 4 : 32 + (block - 128) / 16;
}

static int mifare_trailer(int sector)
{
    return sector < 32 ? sector * 4 + 3 : 128 + (sector - 32) * 16 + 15;
}

static int exchange_mifare(listener *l, const uint8_t *in, int len, uint8_t *out, uint16_t *out_len)
{
    int blocks = card_types[card_index(l->type)].size / 16;
    if (len < 2 || in[1] >= blocks) return INVALID_PARAMETER;
    if ((in[0] == 0x60 || in[0] == 0x61) && len >= 8) {
        int sector = mifare_sector(in[1]);
        const uint8_t *key = l->mem + mifare_trailer(sector) * 16 + (in[0] == 0x60 ? 0 : 10);
        l->auth_sector = memcmp(key, in + 2, 6) ? -1 : sector;
        return l->auth_sector < 0 ? AUTHENTICATION_FAILED : SUCCESS;
    }
    if (mifare_sector(in[1]) != l->auth_sector) return AUTHENTICATION_FAILED;
    if (in[0] == 0x30) {
        memcpy(out, l->mem + in[1] * 16, 16);
        *out_len = 16;
        return SUCCESS;
    }
    if (in[0] == 0xA0 && len >= 18) {
        memcpy(l->mem + in[1] * 16, in + 2, 16);
        return SUCCESS;
    }
    return NOT_SUPPORTED;
}

/* Pages 0-1 hold the UID; lock and OTP bits (pages 2-3) can only be set. */
static int exchange_ultralight(listener *l, const uint8_t *in, int len, uint8_t *out, uint16_t *out_len)
{
    if (len < 2 || in[1] >= 16) return INVALID_PARAMETER;
    if (in[0] == 0x30) {
        for (int i = 0; i < 16; i++) out[i] = l->mem[(in[1] * 4 + i) % 64];
        *out_len = 16;
        return SUCCESS;
    }
    if (in[0] == 0xA2 && len >= 6 && in[1] >= 2) {
        for (int i = 0; i < 4; i++)
            l->mem[in[1] * 4 + i] = in[1] < 4 ? l->mem[in[1] * 4 + i] | in[2 + i] : in[2 + i];
        return SUCCESS;
    }
    return NOT_SUPPORTED;
}

/* ISO 7816-4 READ BINARY and UPDATE BINARY on the card memory. */
static int exchange_iso(listener *l, const uint8_t *in, int len, uint8_t *out, uint16_t *out_len)
{
    int offset = len >= 4 ? in[2] << 8 | in[3] : 0, count = len >= 5 ? in[4] : 0;
    uint16_t sw = 0x6D00;
    if (len >= 5 && in[1] == 0xB0) {
        if (count == 0) count = 256;
        sw = offset + count > MEM_SIZE ? 0x6B00 : 0x9000;
        if (sw == 0x9000) {
            memcpy(out, l->mem + offset, count);
            *out_len = (uint16_t)count;
        }
    } else if (len >= 5 && in[1] == 0xD6) {
        sw = offset + count > MEM_SIZE || 5 + count > len ? 0x6B00 : 0x9000;
        if (sw == 0x9000) memcpy(l->mem + offset, in + 5, count);
    }
    out[(*out_len)++] = sw >> 8;
    out[(*out_len)++] = sw & 0xFF;
    return SUCCESS;
}

int nfcExchangePdu(listener *l, const uint8_t *in, uint16_t len, uint8_t *out, uint16_t *out_len)
{
    if (!l) return INVALID_HANDLE;
    *out_len = 0;
    if (len == 0) return SUCCESS;
    switch (l->type) {
    case 0x10: case 0x20: return exchange_mifare(l, in, len, out, out_len);
    case 0x40: return exchange_ultralight(l, in, len, out, out_len);
    case 0x80: case 0x2: return exchange_iso(l, in, len, out, out_len);
    default: return NOT_SUPPORTED;
    }
}

/* Ultralight READ from the given page: 16 bytes, of which the first length are given. */
int nfcUltralightRead(listener *l, uint16_t page, uint8_t *data, uint16_t length)
{
    uint8_t in[2] = { 0x30, (uint8_t)page }, out[16];
    uint16_t out_len;
    int status;
    if (!l) return INVALID_HANDLE;
    if (l->type != 0x40 || page >= 16 || length > 16) return INVALID_PARAMETER;
    status = exchange_ultralight(l, in, 2, out, &out_len);
    memcpy(data, out, length);
    return status;
}

int nfcReadNdefMessage(listener *l, uint8_t *data, uint16_t *len)
{
    if (!l) return INVALID_HANDLE;
    if (!l->has_ndef) return FAILED;
    memcpy(data, l->ndef, l->ndef_len);
    *len = l->ndef_len;
    return SUCCESS;
}

int nfcWriteNdefMessage(listener *l, const uint8_t *data, uint16_t len)
{
    if (!l) return INVALID_HANDLE;
    if (len > MEM_SIZE) return INVALID_PARAMETER;
    memcpy(l->ndef, data, len);
    l->ndef_len = len;
    l->has_ndef = 1;
    return SUCCESS;
}

/* The emulation's answer to the command the simulated reader sent. */
int nfcTransmitPdu(listener *l, const uint8_t *data, uint16_t len)
{
    if (!l) return INVALID_HANDLE;
    if (len > sizeof l->resp) return INVALID_PARAMETER;
    memcpy(l->resp, data, len);
    l->resp_len = len;
    return SUCCESS;
}

/*
 * Peer-to-peer: the other NFC device is described by the text file named by $NFCAPI_PEER, and is
 * in the field while that file exists:
 *   uid  01FE0A0B0C0D0E0F                 (its NFCID, hex)
 *   send <hex bytes>                      (data it sends once connected, one message a line)
 * A P2P listener (initiator or target) sees it come into the field. It accepts a connect request,
 * or connects to a listen request once in the field, then sends each message in frames of at
 * most the connection's frame length, the next once the last is answered (nfcP2PDataResponse).
 * Each frame transmitted to it is written, in hex, as one line of the same name plus ".out".
 */
enum { EV_CONNECTED = 5, EV_CONNECT_FAILED = 7, EV_DISCONNECTED = 8, EV_DATA_TRANSMITTED = 10,
       EV_DATA_INDICATION = 11 };

typedef struct p2p_connection {
    reader *rd;
    void *ctx;
    event_cb cb;
    char *path;
    int max_frame, listening, connected, closing, transmitted, answered;
    pthread_mutex_t lock;
} p2p_connection;

#pragma pack(push, 1)
typedef struct { const uint8_t *data; uint16_t length, handle; } p2p_data_indication;
#pragma pack(pop)

static void *detect_peer(void *arg)
{
    listener *l = arg;
    char line[256], word[16];
    int skip;
    FILE *f = NULL;
    do usleep(50000); while (l->active && l->rd->alive && !(f = fopen(getenv("NFCAPI_PEER"), "r")));
    if (!f) return NULL;
    while (fgets(line, sizeof line, f))
        if (sscanf(line, "%15s %n", word, &skip) == 1 && !strcmp(word, "uid"))
            l->uid_len = (uint16_t)parse_hex(line + skip, l->uid, sizeof l->uid);
    fclose(f);
    l->type = l->mask & LISTEN_P2P;
    return report_tag(l);
}

/* The peer's side of one connection: all its events are raised from this thread. */
static void *run_peer(void *arg)
{
    p2p_connection *c = arg;
    char line[2 * 4096 + 64], word[16];
    uint8_t message[4096];
    uint32_t status = SUCCESS;
    p2p_data_indication ind = { message, 0, 0 };
    int len = 0, sent = 0, skip, ev;
    FILE *f = NULL;
    while (c->path && !(f = fopen(c->path, "r")) && c->listening && !c->closing && c->rd->alive) usleep(50000);
    pthread_mutex_lock(&c->lock);
    c->connected = f != NULL;
    ev = f ? EV_CONNECTED : c->closing ? EV_DISCONNECTED : EV_CONNECT_FAILED;
    pthread_mutex_unlock(&c->lock);
    raise_event(c->cb, c->ctx, ev, NULL, &status);
    pthread_mutex_lock(&c->lock);
    while (c->connected && c->rd->alive) {
        while (sent == len && c->answered && fgets(line, sizeof line, f))
            if (sscanf(line, "%15s %n", word, &skip) == 1 && !strcmp(word, "send"))
                len = parse_hex(line + skip, message, sizeof message), sent = 0;
        if (c->closing) {
            c->connected = 0;
            ev = EV_DISCONNECTED;
        } else if (c->transmitted) {
            c->transmitted--;
            ev = EV_DATA_TRANSMITTED;
        } else if (sent < len && c->answered) {
            ind.data = message + sent;
            ind.length = (uint16_t)(len - sent < c->max_frame ? len - sent : c->max_frame);
            sent += ind.length;
            c->answered = 0;
            ev = EV_DATA_INDICATION;
        } else {
            pthread_mutex_unlock(&c->lock);
            usleep(10000);
            pthread_mutex_lock(&c->lock);
            continue;
        }
        pthread_mutex_unlock(&c->lock);
        raise_event(c->cb, c->ctx, ev, NULL, ev == EV_DATA_INDICATION ? (void *)&ind : &status);
        pthread_mutex_lock(&c->lock);
    }
    pthread_mutex_unlock(&c->lock);
    if (f) fclose(f);
    return NULL;
}

/* Stays allocated: the provider may still call with its handle after the peer has gone. */
static int p2p_request(reader *rd, void *ctx, event_cb cb, int32_t max_frame, int listening,
                       p2p_connection **out)
{
    p2p_connection *c;
    pthread_t thread;
    if (!rd || !rd->alive) return INVALID_HANDLE;
    if (!cb || !out || max_frame <= 0) return INVALID_PARAMETER;
    c = calloc(1, sizeof *c);
    c->rd = rd;
    c->ctx = ctx;
    c->cb = cb;
    c->path = getenv("NFCAPI_PEER") ? strdup(getenv("NFCAPI_PEER")) : NULL;
    c->max_frame = max_frame;
    c->listening = listening;
    c->answered = 1;
    pthread_mutex_init(&c->lock, NULL);
    pthread_create(&thread, NULL, run_peer, c);
    pthread_detach(thread);
    *out = c;
    return SUCCESS;
}

int nfcP2PConnectRequest(reader *rd, void *ctx, event_cb cb, int32_t window, int32_t max_frame,
                         int32_t offset, int32_t connectionless, uint8_t ssap, uint8_t dsap,
                         p2p_connection **out)
{
    (void)window; (void)offset; (void)connectionless; (void)ssap; (void)dsap;
    return p2p_request(rd, ctx, cb, max_frame, 0, out);
}

int nfcP2PListenRequest(reader *rd, void *ctx, event_cb cb, int32_t window, int32_t max_frame,
                        int32_t offset, uint8_t ssap, uint8_t dsap, p2p_connection **out)
{
    (void)window; (void)offset; (void)ssap; (void)dsap;
    return p2p_request(rd, ctx, cb, max_frame, 1, out);
}

/* The frame starts offset bytes into data; the peer records it before it is reported sent. */
int nfcP2PDataRequest(p2p_connection *c, const uint8_t *data, int32_t length, int32_t offset)
{
    char out[4096];
    FILE *o;
    int status = SUCCESS;
    if (!c) return INVALID_HANDLE;
    if (length < 0 || length > c->max_frame) return INVALID_PARAMETER;
    pthread_mutex_lock(&c->lock);
    if (!c->connected || c->closing) status = INVALID_STATE;
    else if (snprintf(out, sizeof out, "%s.out", c->path), !(o = fopen(out, "a"))) status = FAILED;
    else {
        for (int i = 0; i < length; i++) fprintf(o, "%02X", data[offset + i]);
        fputc('\n', o);
        fclose(o);
        c->transmitted++;
    }
    pthread_mutex_unlock(&c->lock);
    return status;
}

/* The received frame is answered: the peer may send its next one. */
int nfcP2PDataResponse(p2p_connection *c)
{
    if (!c) return INVALID_HANDLE;
    pthread_mutex_lock(&c->lock);
    c->answered = 1;
    pthread_mutex_unlock(&c->lock);
    return SUCCESS;
}

int nfcP2PDisconnectRequest(p2p_connection *c)
{
    int status;
    if (!c) return INVALID_HANDLE;
    pthread_mutex_lock(&c->lock);
    status = c->closing ? INVALID_STATE : SUCCESS;
    c->closing = 1;
    pthread_mutex_unlock(&c->lock);
    return status;
}
