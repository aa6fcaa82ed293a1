/* Stand-in for EXamImageStorage.dll, the image library's native loader and saver: decodes and
 * encodes image files and quantises colour images through Debian's ImageMagick (MagickWand),
 * with the struct layouts of EXamImages.cs (EXamImageStorage.XSImageInfo, XSSaveParam).
 *   XSLoad / XSFreeLoad        any format: Type 1 palette indices or 8-bit grey, 2 16-bit grey,
 *                              3 B,G,R,A; 16-bit samples in Data16
 *   XSLoadIJL / XSFreeLoadIJL  JPEG only: Type 1 8-bit grey (ARGB palette) or 3 BGRA, in Data8
 *   XSSave / XSFreeSave        Data8 (Type 1 with Palette, 3 BGRA) or Data16 (Type 2) encoded to
 *                              Format; the encoded bytes come back in Data8/DataLen
 *   XSSaveIJL / XSFreeSaveIJL  the same, always JPEG
 *   ConvertToIndexed           RGB32 to at most Colors palette entries, optionally dithered */
#include <stdlib.h>
#include <string.h>
#include <wand/MagickWand.h>

typedef struct {
	int Width, Height, Stride, Type, DataLen;
	double XResolution, YResolution;
	char *Format, *Attributes;
	int ExceptionCode;
	char *ExceptionReason, *ExceptionDescription;
	int Palette[256];
	int PaletteColors;
	void *Data16, *Data8, *p;
} XSImageInfo;

typedef struct { int Compression, Quality; } XSSaveParam;

enum { TYPE_IND8 = 1, TYPE_GRAY16 = 2, TYPE_RGB32 = 3 };

/* EXamImageStorageAttrib.CompressionType, in its order. */
static const CompressionType compressions[] = { UndefinedCompression, NoCompression, BZipCompression,
	FaxCompression, Group4Compression, JPEGCompression, LosslessJPEGCompression, LZWCompression,
	RLECompression, ZipCompression };

#define EXPORT __attribute__((visibility("default")))

static MagickWand *new_wand(void)
{
	static int started;
	if (!started) {
		MagickWandGenesis();
		started = 1;
	}
	return NewMagickWand();
}

static char *copy_string(const char *s) { return strdup(s ? s : ""); }

/* Records the wand's exception in Info and returns its code. */
static int fail(MagickWand *wand, XSImageInfo *info)
{
	ExceptionType severity;
	char *text = MagickGetException(wand, &severity);
	info->ExceptionCode = severity ? (int)severity : 1;
	info->ExceptionReason = copy_string(text && *text ? text : "image could not be converted");
	info->ExceptionDescription = copy_string("");
	MagickRelinquishMemory(text);
	DestroyMagickWand(wand);
	return info->ExceptionCode;
}

static int rgb_of(PixelWand *pw)
{
	return ((int)(PixelGetRedQuantum(pw) / 257) << 16) | ((int)(PixelGetGreenQuantum(pw) / 257) << 8)
		| (int)(PixelGetBlueQuantum(pw) / 257);
}

/* Palette indices of a PseudoClass image into rows of 8 or 16 bits. */
static void export_indices(MagickWand *wand, void *data, int stride, int bytes)
{
	PixelIterator *it = NewPixelIterator(wand);
	size_t n, x;
	int y = 0;
	PixelWand **row;
	while ((row = PixelGetNextIteratorRow(it, &n)) != NULL) {
		for (x = 0; x < n; x++) {
			IndexPacket i = PixelGetIndex(row[x]);
			if (bytes == 1)
				((unsigned char *)data + (size_t)y * stride)[x] = (unsigned char)i;
			else
				((unsigned short *)((char *)data + (size_t)y * stride))[x] = (unsigned short)i;
		}
		y++;
	}
	DestroyPixelIterator(it);
}

static void read_colormap(MagickWand *wand, XSImageInfo *info, int alpha)
{
	PixelWand *pw = NewPixelWand();
	size_t i, n = GetImageFromMagickWand(wand)->colors;
	memset(info->Palette, 0, sizeof(info->Palette));
	for (i = 0; i < n && i < 256; i++) {
		MagickGetImageColormapColor(wand, i, pw);
		info->Palette[i] = rgb_of(pw) | alpha;
	}
	info->PaletteColors = (int)(n < 256 ? n : 256);
	DestroyPixelWand(pw);
}

static void grey_palette(XSImageInfo *info, int alpha)
{
	int i;
	for (i = 0; i < 256; i++)
		info->Palette[i] = alpha | (i << 16) | (i << 8) | i;
	info->PaletteColors = 256;
}

static int load(const unsigned char *buf, int len, XSImageInfo *info, int ijl)
{
	MagickWand *wand = new_wand();
	ImageType type;
	char *format;
	double xres, yres;
	int w, h, y, grey;
	memset(info, 0, sizeof(*info));
	if (MagickReadImageBlob(wand, buf, (size_t)len) == MagickFalse)
		return fail(wand, info);
	format = MagickGetImageFormat(wand);
	info->Format = copy_string(format);
	MagickRelinquishMemory(format);
	if (ijl && strcmp(info->Format, "JPEG") != 0) {
		DestroyMagickWand(wand);
		info->ExceptionCode = 1;
		info->ExceptionReason = copy_string("not a JPEG image");
		info->ExceptionDescription = copy_string("");
		return 1;
	}
	format = MagickGetImageProperty(wand, "comment");
	info->Attributes = copy_string(format);
	MagickRelinquishMemory(format);
	w = (int)MagickGetImageWidth(wand);
	h = (int)MagickGetImageHeight(wand);
	MagickGetImageResolution(wand, &xres, &yres);
	switch (MagickGetImageUnits(wand)) {
	case PixelsPerInchResolution: info->XResolution = xres; info->YResolution = yres; break;
	case PixelsPerCentimeterResolution: info->XResolution = xres * 2.54; info->YResolution = yres * 2.54; break;
	default: break;
	}
	type = MagickGetImageType(wand);
	grey = type == BilevelType || type == GrayscaleType || type == GrayscaleMatteType;
	if (ijl) {
		info->Type = grey ? TYPE_IND8 : TYPE_RGB32;
		info->Stride = grey ? w : 4 * w;
		info->Data8 = malloc((size_t)info->Stride * h);
		MagickExportImagePixels(wand, 0, 0, w, h, grey ? "I" : "BGRA", CharPixel, info->Data8);
		if (grey)
			grey_palette(info, (int)0xff000000);
	} else if (grey && MagickGetImageDepth(wand) > 8) {
		info->Type = TYPE_GRAY16;
		info->Stride = 2 * w;
		info->Data16 = malloc((size_t)info->Stride * h);
		MagickExportImagePixels(wand, 0, 0, w, h, "I", ShortPixel, info->Data16);
	} else if (grey || type == PaletteType || type == PaletteMatteType) {
		info->Type = TYPE_IND8;
		info->Stride = 2 * w;
		info->Data16 = malloc((size_t)info->Stride * h);
		if (grey) {
			unsigned char *row = malloc((size_t)w);
			int x;
			for (y = 0; y < h; y++) {
				MagickExportImagePixels(wand, 0, y, w, 1, "I", CharPixel, row);
				for (x = 0; x < w; x++)
					((unsigned short *)((char *)info->Data16 + (size_t)y * info->Stride))[x] = row[x];
			}
			free(row);
			grey_palette(info, 0);
		} else {
			export_indices(wand, info->Data16, info->Stride, 2);
			read_colormap(wand, info, 0);
		}
	} else {
		info->Type = TYPE_RGB32;
		info->Stride = 8 * w;
		info->Data16 = malloc((size_t)info->Stride * h);
		MagickExportImagePixels(wand, 0, 0, w, h, "BGRA", ShortPixel, info->Data16);
	}
	info->Width = w;
	info->Height = h;
	info->DataLen = info->Stride * h;
	DestroyMagickWand(wand);
	return 0;
}

EXPORT int XSLoad(const unsigned char *buf, int len, XSImageInfo *info) { return load(buf, len, info, 0); }
EXPORT int XSLoadIJL(const unsigned char *buf, int len, XSImageInfo *info) { return load(buf, len, info, 1); }

EXPORT void XSFreeLoad(XSImageInfo *info)
{
	free(info->Data16);
	free(info->Data8);
	free(info->Format);
	free(info->Attributes);
	free(info->ExceptionReason);
	free(info->ExceptionDescription);
	info->Data16 = info->Data8 = NULL;
	info->Format = info->Attributes = info->ExceptionReason = info->ExceptionDescription = NULL;
}

EXPORT void XSFreeLoadIJL(XSImageInfo *info) { XSFreeLoad(info); }

/* The pixels of Info as a new wand: Type 1 through its palette (grey stays grey, colour stays
 * indexed; grey is indexed by its levels, so that BMP too writes it 8-bit), 2 16-bit grey, 3 B,G,R
 * (alpha left out). */
static MagickWand *constitute(const XSImageInfo *info)
{
	MagickWand *wand = new_wand();
	int w = info->Width, h = info->Height, x, y, grey = 1;
	const char *map = info->Type == TYPE_GRAY16 ? "I" : "BGR";
	int bytes = info->Type == TYPE_GRAY16 ? 2 : 3;
	unsigned char *px = malloc((size_t)w * h * bytes);
	if (info->Type == TYPE_IND8)
		for (x = 0; x < 256; x++)
			grey &= ((info->Palette[x] >> 16) & 255) == (info->Palette[x] & 255)
				&& ((info->Palette[x] >> 8) & 255) == (info->Palette[x] & 255);
	for (y = 0; y < h; y++) {
		const unsigned char *s = (const unsigned char *)(info->Type == TYPE_GRAY16 ? info->Data16 : info->Data8)
			+ (size_t)y * info->Stride;
		unsigned char *d = px + (size_t)y * w * bytes;
		for (x = 0; x < w; x++) {
			if (info->Type == TYPE_GRAY16)
				memcpy(d + 2 * x, s + 2 * x, 2);
			else if (info->Type == TYPE_RGB32)
				memcpy(d + 3 * x, s + 4 * x, 3);
			else {
				int c = info->Palette[s[x]];
				d[3 * x] = c & 255;
				d[3 * x + 1] = (c >> 8) & 255;
				d[3 * x + 2] = (c >> 16) & 255;
			}
		}
	}
	MagickConstituteImage(wand, w, h, map, bytes == 2 ? ShortPixel : CharPixel, px);
	free(px);
	if (info->Type == TYPE_IND8 && grey) {
		MagickWand *ramp = new_wand();
		unsigned char levels[256];
		for (x = 0; x < 256; x++)
			levels[x] = (unsigned char)x;
		MagickConstituteImage(ramp, 256, 1, "I", CharPixel, levels);
		MagickRemapImage(wand, ramp, NoDitherMethod);
		DestroyMagickWand(ramp);
	} else if (info->Type == TYPE_IND8)
		MagickSetImageType(wand, PaletteType);
	return wand;
}

static int save(XSImageInfo *info, const XSSaveParam *param, const char *format)
{
	MagickWand *wand;
	unsigned char *blob;
	size_t len = 0;
	if (info->Type < TYPE_IND8 || info->Type > TYPE_RGB32 || info->Width < 1 || info->Height < 1) {
		info->Data8 = NULL;
		info->DataLen = 0;
		info->ExceptionCode = 1;
		return 1;
	}
	wand = constitute(info);
	info->Data8 = NULL;
	info->DataLen = 0;
	if (MagickSetImageFormat(wand, format) == MagickFalse)
		return fail(wand, info);
	if (param->Compression > 0 && param->Compression < (int)(sizeof(compressions) / sizeof(compressions[0])))
		MagickSetImageCompression(wand, compressions[param->Compression]);
	if (param->Quality > 0)
		MagickSetImageCompressionQuality(wand, (size_t)param->Quality);
	if (info->XResolution > 0 && info->YResolution > 0) {
		MagickSetImageUnits(wand, PixelsPerInchResolution);
		MagickSetImageResolution(wand, info->XResolution, info->YResolution);
	}
	if (info->Attributes && *info->Attributes)
		MagickCommentImage(wand, info->Attributes);
	blob = MagickGetImageBlob(wand, &len);
	if (!blob || len == 0)
		return fail(wand, info);
	info->Data8 = malloc(len);
	memcpy(info->Data8, blob, len);
	info->DataLen = (int)len;
	MagickRelinquishMemory(blob);
	DestroyMagickWand(wand);
	return 0;
}

EXPORT int XSSave(XSImageInfo *info, XSSaveParam *param)
{
	return save(info, param, info->Format && *info->Format ? info->Format : "JPEG");
}

EXPORT int XSSaveIJL(XSImageInfo *info, XSSaveParam *param) { return save(info, param, "JPEG"); }

EXPORT void XSFreeSave(XSImageInfo *info)
{
	free(info->Data8);
	info->Data8 = NULL;
	info->DataLen = 0;
}

EXPORT void XSFreeSaveIJL(XSImageInfo *info) { XSFreeSave(info); }

/* In (RGB32) quantised to at most Colors entries: the indices into Out's Data8 rows, the palette
 * (opaque ARGB) into Out's Palette. */
EXPORT void ConvertToIndexed(XSImageInfo *in, XSImageInfo *out, int colors, int dither)
{
	MagickWand *wand = constitute(in);
	MagickQuantizeImage(wand, (size_t)(colors < 2 ? 2 : colors > 256 ? 256 : colors),
		MagickGetImageColorspace(wand), 0, dither ? MagickTrue : MagickFalse, MagickFalse);
	MagickSetImageType(wand, PaletteType);
	export_indices(wand, out->Data8, out->Stride, 1);
	read_colormap(wand, out, (int)0xff000000);
	DestroyMagickWand(wand);
}
