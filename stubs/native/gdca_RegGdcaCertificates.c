/* 替身：GDCA（广东 CA）Key 中间件 gdca_RegGdcaCertificates.dll 的替代，构建为 libgdca_RegGdcaCertificates.so。
   读写 USBKEY_DIR 下第一个 GDCA-<序号> 目录：pin、enc.cer、sign.cer、licence.xml（代码类型 2）、orgcode.txt（代码类型 1）。
   返回 0 成功；-1 无 Key 或无数据，-3 未登录，-4 数据不符，-5 PIN 错误。 */
#include <dirent.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define MAX_RETRY 6

static char logged_dir[4096];
static int retry_left = MAX_RETRY;

/* 第一把 GDCA Key 的目录，没有时返回 0 */
static int key_dir(char *out, size_t size)
{
    const char *root = getenv("USBKEY_DIR");
    struct dirent **names;
    int n, i, found = 0;
    if (!root || !*root)
        return 0;
    n = scandir(root, &names, NULL, alphasort);
    if (n < 0)
        return 0;
    for (i = 0; i < n; i++)
    {
        if (!found && strncmp(names[i]->d_name, "GDCA-", 5) == 0)
        {
            snprintf(out, size, "%s/%s", root, names[i]->d_name);
            DIR *d = opendir(out);
            if (d)
            {
                closedir(d);
                found = 1;
            }
        }
        free(names[i]);
    }
    free(names);
    return found;
}

/* 读整个文件，返回 malloc 的缓冲区（末尾补 0），长度写入 len */
static unsigned char *read_file(const char *dir, const char *name, unsigned *len)
{
    char path[4300];
    FILE *f;
    long size;
    unsigned char *buf;
    snprintf(path, sizeof path, "%s/%s", dir, name);
    f = fopen(path, "rb");
    if (!f)
        return NULL;
    fseek(f, 0, SEEK_END);
    size = ftell(f);
    fseek(f, 0, SEEK_SET);
    buf = malloc(size + 1);
    if (fread(buf, 1, size, f) != (size_t)size)
        size = 0;
    fclose(f);
    buf[size] = 0;
    *len = (unsigned)size;
    return buf;
}

static int write_file(const char *dir, const char *name, const unsigned char *data, unsigned len)
{
    char path[4300];
    FILE *f;
    snprintf(path, sizeof path, "%s/%s", dir, name);
    f = fopen(path, "wb");
    if (!f)
        return -1;
    fwrite(data, 1, len, f);
    fclose(f);
    return 0;
}

static const char B64[] = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/";

static char *b64_encode(const unsigned char *in, unsigned len)
{
    char *out = malloc((len + 2) / 3 * 4 + 1), *p = out;
    unsigned i;
    for (i = 0; i < len; i += 3)
    {
        unsigned v = in[i] << 16 | (i + 1 < len ? in[i + 1] << 8 : 0) | (i + 2 < len ? in[i + 2] : 0);
        *p++ = B64[v >> 18 & 63];
        *p++ = B64[v >> 12 & 63];
        *p++ = i + 1 < len ? B64[v >> 6 & 63] : '=';
        *p++ = i + 2 < len ? B64[v & 63] : '=';
    }
    *p = 0;
    return out;
}

/* Base64 解码（跳过空白），返回解出的字节数，出错返回 -1 */
static int b64_decode(const char *in, unsigned char *out)
{
    unsigned v = 0;
    int bits = 0, n = 0;
    for (; *in; in++)
    {
        const char *pos;
        if (*in == '=' || *in == ' ' || *in == '\r' || *in == '\n' || *in == '\t')
            continue;
        pos = strchr(B64, *in);
        if (!pos)
            return -1;
        v = v << 6 | (unsigned)(pos - B64);
        bits += 6;
        if (bits >= 8)
        {
            bits -= 8;
            out[n++] = (unsigned char)(v >> bits);
        }
    }
    return n;
}

/* PEM 证书的 Base64 正文（去掉首尾行和空白） */
static char *pem_body(const char *pem)
{
    char *out = malloc(strlen(pem) + 1), *p = out;
    const char *line = pem;
    while (*line)
    {
        const char *end = strchr(line, '\n');
        size_t n = end ? (size_t)(end - line) : strlen(line);
        if (strncmp(line, "-----", 5) != 0)
        {
            size_t i;
            for (i = 0; i < n; i++)
                if (line[i] != '\r' && line[i] != ' ' && line[i] != '\t')
                    *p++ = line[i];
        }
        line += n + (end ? 1 : 0);
    }
    *p = 0;
    return out;
}

/* 证书标识：Base64 正文的 FNV-1a 64 位散列（与信封格式一致） */
static void cert_id(const char *body, char *out)
{
    unsigned long long h = 14695981039346656037ULL;
    for (; *body; body++)
    {
        h ^= (unsigned char)*body;
        h *= 1099511628211ULL;
    }
    sprintf(out, "%016llX", h);
}

static int logged_in(const char *dir)
{
    return logged_dir[0] && strcmp(logged_dir, dir) == 0;
}

static int check_pin(const char *dir, const unsigned char *pin, unsigned len, unsigned *retry)
{
    unsigned plen;
    unsigned char *stored = read_file(dir, "pin", &plen);
    int ok;
    if (!stored)
        return -1;
    while (plen > 0 && (stored[plen - 1] == '\n' || stored[plen - 1] == '\r' || stored[plen - 1] == ' '))
        plen--;
    ok = retry_left > 0 && pin && plen == len && memcmp(stored, pin, len) == 0;
    free(stored);
    if (ok)
    {
        retry_left = MAX_RETRY;
        snprintf(logged_dir, sizeof logged_dir, "%s", dir);
    }
    else if (retry_left > 0)
        retry_left--;
    if (retry)
        *retry = (unsigned)retry_left;
    return ok ? 0 : -5;
}

/* 检测 Key：status 为插入的 GDCA Key 数 */
int GdcaCheck(int *status)
{
    const char *root = getenv("USBKEY_DIR");
    struct dirent **names;
    int n, i, count = 0;
    *status = 0;
    if (!root || !*root)
        return 0;
    n = scandir(root, &names, NULL, alphasort);
    for (i = 0; i < n; i++)
    {
        if (strncmp(names[i]->d_name, "GDCA-", 5) == 0 && names[i]->d_type == DT_DIR)
            count++;
        free(names[i]);
    }
    if (n >= 0)
        free(names);
    *status = count;
    return 0;
}

/* 读证书：certType 1 加密证书、2 签名证书；encodeType 1 DER、0 Base64 正文、其他为 PEM。certData 为空时只返回长度 */
int GdcaReadCert(unsigned certType, unsigned encodeType, unsigned char *certData, unsigned *certDataLen)
{
    char dir[4096];
    unsigned len;
    unsigned char *pem, *out;
    unsigned outLen;
    if (!key_dir(dir, sizeof dir))
        return -1;
    pem = read_file(dir, certType == 1 ? "enc.cer" : "sign.cer", &len);
    if (!pem)
        return -1;
    if (encodeType == 1 || encodeType == 0)
    {
        char *body = pem_body((char *)pem);
        if (encodeType == 1)
        {
            out = malloc(strlen(body));
            outLen = (unsigned)b64_decode(body, out);
            free(body);
        }
        else
        {
            out = (unsigned char *)body;
            outLen = (unsigned)strlen(body);
        }
        free(pem);
    }
    else
    {
        out = pem;
        outLen = len;
    }
    if (certData)
    {
        if (*certDataLen < outLen)
        {
            free(out);
            return -4;
        }
        memcpy(certData, out, outLen);
    }
    *certDataLen = outLen;
    free(out);
    return 0;
}

/* 读代码：certType 2 营业执照、1 组织机构代码（":" 记为 0x01，换行记为 0x10）；签名为所存文本的 Base64。缓冲区为空时只返回长度 */
int GdcaGetCode(unsigned certType, unsigned char *data, unsigned *dataLen, unsigned char *signature, unsigned *signatureLen)
{
    char dir[4096];
    unsigned len, i, n = 0;
    unsigned char *text;
    char *sig;
    if (!key_dir(dir, sizeof dir))
        return -1;
    text = read_file(dir, certType == 1 ? "orgcode.txt" : "licence.xml", &len);
    if (!text || len == 0)
    {
        free(text);
        return -1;
    }
    sig = b64_encode(text, len);
    if (certType == 1)
    {
        for (i = 0; i < len; i++)
        {
            if (text[i] == '\r')
                continue;
            text[n++] = text[i] == ':' ? 0x01 : text[i] == '\n' ? 0x10 : text[i];
        }
        len = n;
    }
    if (data && signature)
    {
        if (*dataLen < len || *signatureLen < strlen(sig))
        {
            free(text);
            free(sig);
            return -4;
        }
        memcpy(data, text, len);
        memcpy(signature, sig, strlen(sig));
    }
    *dataLen = len;
    *signatureLen = (unsigned)strlen(sig);
    free(text);
    free(sig);
    return 0;
}

/* 登录：PIN 正确返回 0；错误返回 -5，retrynum 为剩余次数 */
int GdcaLogin(unsigned loginType, const unsigned char *PIN, unsigned PINLen, unsigned *retrynum)
{
    char dir[4096];
    if (!key_dir(dir, sizeof dir))
        return -1;
    return check_pin(dir, PIN, PINLen, retrynum);
}

int GdcaLogout(void)
{
    logged_dir[0] = 0;
    return 0;
}

/* 登录状态：status 1 已登录，0 未登录 */
int GdcaLoginStatus(unsigned loginType, int *status)
{
    char dir[4096];
    *status = key_dir(dir, sizeof dir) && logged_in(dir);
    return 0;
}

/* 修改 PIN：原 PIN 正确时写入新 PIN */
int GdcaChangePIN(unsigned loginType, const unsigned char *oldPIN, unsigned oldPINLen, const unsigned char *newPIN, unsigned newPINLen, unsigned *retrynum)
{
    char dir[4096];
    int ret;
    if (!key_dir(dir, sizeof dir))
        return -1;
    if (newPINLen == 0)
        return -4;
    ret = check_pin(dir, oldPIN, oldPINLen, retrynum);
    if (ret == 0)
    {
        unsigned char *pin = malloc(newPINLen + 1);
        memcpy(pin, newPIN, newPINLen);
        pin[newPINLen] = '\n';
        ret = write_file(dir, "pin", pin, newPINLen + 1);
        free(pin);
    }
    return ret;
}

/* 打开信封：须已登录，信封须封给本 Key 的加密证书 */
int GdcaOpenEnvelopeCode(unsigned codeType, const unsigned char *EnvelopeData, unsigned EnvelopeDataLen, unsigned char *outData, unsigned *outDataLen)
{
    char dir[4096], id[17], *text, *body, *p;
    unsigned len;
    unsigned char *pem, *plain;
    int n, ret = -4;
    if (!key_dir(dir, sizeof dir))
        return -1;
    if (!logged_in(dir))
        return -3;
    pem = read_file(dir, "enc.cer", &len);
    if (!pem)
        return -1;
    body = pem_body((char *)pem);
    cert_id(body, id);
    free(pem);
    free(body);
    text = malloc(EnvelopeDataLen + 1);
    memcpy(text, EnvelopeData, EnvelopeDataLen);
    text[EnvelopeDataLen] = 0;
    p = text;
    while (*p == ' ' || *p == '\r' || *p == '\n' || *p == '\t')
        p++;
    if (strncmp(p, "ENVELOPE:", 9) == 0 && strncmp(p + 9, id, 16) == 0 && p[25] == ':')
    {
        plain = malloc(strlen(p));
        n = b64_decode(p + 26, plain);
        if (n > 0 && (unsigned)n <= *outDataLen)
        {
            memcpy(outData, plain, n);
            *outDataLen = (unsigned)n;
            ret = 0;
        }
        free(plain);
    }
    free(text);
    return ret;
}

/* 写入代码：须已登录；codeType 2 写营业执照，1 写组织机构代码（0x01/0x10 还原为 ":" 和换行） */
int GdcaUpdateCode(unsigned codeType, const unsigned char *certData, unsigned certDataLen, const unsigned char *Data, unsigned DataLen)
{
    char dir[4096];
    unsigned char *text;
    unsigned i;
    int ret;
    if (!key_dir(dir, sizeof dir))
        return -1;
    if (!logged_in(dir))
        return -3;
    if (!certData || certDataLen == 0 || !Data || DataLen == 0)
        return -4;
    text = malloc(DataLen);
    for (i = 0; i < DataLen; i++)
        text[i] = codeType == 1 && Data[i] == 0x01 ? ':' : codeType == 1 && Data[i] == 0x10 ? '\n' : Data[i];
    ret = write_file(dir, codeType == 1 ? "orgcode.txt" : "licence.xml", text, DataLen);
    free(text);
    return ret;
}

/* 证书存储区文件中本 Key 证书的一行：Base64 DER、友好名称、CSP 名称、容器名、CSP 类型、密钥类型 */
static char *store_line(const char *dir, int enc)
{
    unsigned len;
    unsigned char *pem = read_file(dir, enc ? "enc.cer" : "sign.cer", &len);
    char *body, *line;
    const char *serial = strrchr(dir, '/') + 1;
    if (!pem)
        return NULL;
    body = pem_body((char *)pem);
    free(pem);
    line = malloc(strlen(body) + 256);
    sprintf(line, "%s\t%s-%s\tGDCA Crypto Provider\t%s-%s\t1\t%d", body, serial, enc ? "加密" : "签名", serial, enc ? "ENC" : "SIGN", enc ? 1 : 2);
    free(body);
    return line;
}

/* 把本 Key 的两张证书加入（add=1）或移出 Windows 个人存储区文件 USBKEY_DIR/windows-my.store */
static int update_store(int add)
{
    char dir[4096], path[4300], *lines[2], buf[16384];
    char *kept = NULL;
    size_t keptLen = 0;
    int present[2] = {0, 0}, i;
    FILE *f;
    if (!key_dir(dir, sizeof dir))
        return -1;
    lines[0] = store_line(dir, 0);
    lines[1] = store_line(dir, 1);
    if (!lines[0] || !lines[1])
        return -1;
    snprintf(path, sizeof path, "%s/windows-my.store", getenv("USBKEY_DIR"));
    f = fopen(path, "r");
    if (f)
    {
        while (fgets(buf, sizeof buf, f))
        {
            int match = -1;
            buf[strcspn(buf, "\r\n")] = 0;
            if (!buf[0])
                continue;
            for (i = 0; i < 2; i++)
                if (strncmp(buf, lines[i], strcspn(lines[i], "\t")) == 0 && buf[strcspn(lines[i], "\t")] == '\t')
                    match = i;
            if (match >= 0)
            {
                present[match] = 1;
                if (!add)
                    continue;
            }
            kept = realloc(kept, keptLen + strlen(buf) + 2);
            keptLen += sprintf(kept + keptLen, "%s\n", buf);
        }
        fclose(f);
    }
    f = fopen(path, "w");
    if (!f)
        return -1;
    if (kept)
        fputs(kept, f);
    for (i = 0; i < 2 && add; i++)
        if (!present[i])
            fprintf(f, "%s\n", lines[i]);
    fclose(f);
    free(kept);
    free(lines[0]);
    free(lines[1]);
    return 0;
}

/* 把 GDCA 证书导入 Windows 个人存储区 */
int RegGdcaCertificates(void)
{
    return update_store(1);
}

/* 从 Windows 个人存储区删除 GDCA 证书 */
int UnRegGdcaCertificates(void)
{
    return update_store(0);
}
