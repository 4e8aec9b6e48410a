/* Stand-in for what Windows and its C runtime give the module and Linux lacks: _vscprintf,
 * vsprintf_s, _cexit, EncodePointer and DecodePointer. Plugin.dll.config maps msvcrt and
 * KERNEL32.dll to this library under Mono; malloc, free and fflush resolve through its own libc. */
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <sys/random.h>

/* The Windows x64 argument list is a pointer to 8-byte slots, one per argument. It becomes the
 * native va_list with every register marked used, so each argument is read from those slots. */
static int print(char *buffer, size_t size, const char *format, char *args)
{
    va_list native;
#if defined(__x86_64__)
    struct { unsigned gp_offset, fp_offset; void *overflow_arg_area, *reg_save_area; } list = { 48, 176, args, 0 };
#elif defined(__aarch64__)
    struct { void *stack, *gr_top, *vr_top; int gr_offs, vr_offs; } list = { args, 0, 0, 0, 0 };
#else
#error "no conversion of the Windows x64 argument list for this processor"
#endif
    memcpy(&native, &list, sizeof list);
    return vsnprintf(buffer, size, format, native);
}

int _vscprintf(const char *format, char *args)
{
    return print(NULL, 0, format, args);
}

int vsprintf_s(char *buffer, size_t size, const char *format, char *args)
{
    return print(buffer, size, format, args);
}

/* Of the C runtime's exit only the flush of its streams applies to a library. */
void _cexit(void)
{
    fflush(NULL);
}

static uintptr_t secret;

__attribute__((constructor)) static void make_secret(void)
{
    getrandom(&secret, sizeof secret, 0);
}

/* A reversible mix: XOR with the per-process secret, then a rotation it chooses. */
void *EncodePointer(void *pointer)
{
    uintptr_t value = (uintptr_t)pointer ^ secret;
    unsigned shift = secret % 64;
    return (void *)(shift ? (value >> shift) | (value << (64 - shift)) : value);
}

void *DecodePointer(void *pointer)
{
    uintptr_t value = (uintptr_t)pointer;
    unsigned shift = secret % 64;
    return (void *)((shift ? (value << shift) | (value >> (64 - shift)) : value) ^ secret);
}
