# The project's commands (see README.md).
SLN = DigeXam.slnx

# The NUnit test assemblies that `make test` runs, each from its own folder.
TESTS = JalroTra.DS.DigeXam.Controls/Tests/bin/Debug/JalroTra.DS.DigeXam.Controls.Tests.dll
TESTS += JalroTra.DS.DigeXam.EXamImageLib/Tests/bin/Debug/JalroTra.DS.DigeXam.EXamImageLib.Tests.dll
TESTS += AlvaDor/bin/Debug/AlvaDor.dll
TESTS += DraleNorTests/bin/Debug/DraleNorTests.dll

# Native stand-ins (stubs/), built with gcc.
STUBS = stubs/ipp/libippi20.so stubs/ipp/libippcv20.so
STUBS += stubs/examimagestorage/libEXamImageStorage.so
STUBS += stubs/kernel32/libkernel32.so
STUBS += stubs/vic32/libvic32.so

.PHONY: all build stubs test nunit run vixwin-link example-controls example-imagelib
all: build

build: stubs
	dotnet build $(SLN) -nologo -v q

stubs: $(STUBS)

# IPP: every stubs/ipp/ippi_*.c goes into libippi20.so, every ippcv_*.c into libippcv20.so.
stubs/ipp/libippi20.so: $(wildcard stubs/ipp/ippi_*.c) stubs/ipp/ipp.h
	gcc -shared -fPIC -O2 -Wall -o $@ $(filter %.c,$^) -lm
stubs/ipp/libippcv20.so: $(wildcard stubs/ipp/ippcv_*.c) stubs/ipp/ipp.h
	gcc -shared -fPIC -O2 -Wall -o $@ $(or $(filter %.c,$^),-x c /dev/null) -lm

# EXamImageStorage: the image library's loader and saver, over MagickWand.
stubs/examimagestorage/libEXamImageStorage.so: stubs/examimagestorage/examimagestorage.c
	gcc -shared -fPIC -O2 -Wall $$(pkg-config --cflags MagickWand) -o $@ $< $$(pkg-config --libs MagickWand)

# kernel32: the functions DraleNor's MemMappedFile calls (found through DraleNor.exe.config).
stubs/kernel32/libkernel32.so: stubs/kernel32/kernel32.c
	gcc -shared -fPIC -O2 -Wall -o $@ $< -lpthread

# vic32: VixWin's image header reader (found by Mono beside DraleNor.exe), over libtiff and libjpeg.
stubs/vic32/libvic32.so: stubs/vic32/vic32.c
	gcc -shared -fPIC -O2 -Wall -o $@ $< -ltiff -ljpeg

# Prepares what the tests need; a stand-in that make run left running is stopped.
test-data: build
test-data: vixwin-link
test-data: printer
	@$(stop-vixwin)

# The printer stand-in: a CUPS-PDF queue named PDF as the default printer (cupsd is started when it is not
# running); a print lands as a PDF file in ~/PDF of the user who prints.
.PHONY: printer
printer:
	@lpstat -r 2>/dev/null | grep -q 'is running' || cupsd
	@lpstat -p PDF >/dev/null 2>&1 || lpadmin -p PDF -E -v cups-pdf:/ -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd
	@lpadmin -d PDF

# The VixWin stand-in (stubs/VixWin) runs under a link to mono named VixWin, since Mono names a process after its
# executable. AlvaDor's set-up fixture starts it to write its sample folders; make run starts it under a shell that
# waits for it, so that it leaves no zombie named VixWin when it is killed; a stand-in started before is stopped by
# its pid.
VIXWIN = stubs/VixWin/bin
vixwin-link: build
	@mono=$$(readlink -f $$(command -v mono)); ln -f $$mono $(VIXWIN)/VixWin 2>/dev/null || cp $$mono $(VIXWIN)/VixWin
stop-vixwin = if [ -f $(VIXWIN)/VixWin.pid ] && grep -qs VixWin.exe /proc/$$(cat $(VIXWIN)/VixWin.pid)/cmdline; then kill $$(cat $(VIXWIN)/VixWin.pid); fi
# $(call start-vixwin,FOLDER TABLE ...) starts the stand-in on those folders and waits until it is ready.
start-vixwin = $(stop-vixwin); rm -f $(VIXWIN)/VixWin.log; \
	  ($(VIXWIN)/VixWin $(VIXWIN)/Debug/VixWin.exe $(1) & echo $$! >$(VIXWIN)/VixWin.pid; wait) </dev/null >$(VIXWIN)/VixWin.log 2>&1 & \
	  for i in $$(seq 100); do grep -qs "VixWin ready" $(VIXWIN)/VixWin.log && break; sleep 0.3; done; \
	  grep -qs "VixWin ready" $(VIXWIN)/VixWin.log || { cat $(VIXWIN)/VixWin.log; exit 1; }

# One X server (Xvfb) serves every test assembly of the run; it does not reset when an assembly's last client
# disconnects, since a connection that comes during a reset is dropped.
test: build test-data
	@xvfb-run -a -s "-screen 0 1280x1024x24 -noreset" $(MAKE) --no-print-directory nunit

nunit:
	@rm -rf $(CURDIR)/TestResults; mkdir -p $(CURDIR)/TestResults; fail=0; n=0; \
	for t in $(TESTS); do n=$$((n+1)); \
	  (cd $$(dirname $$t) && nunit-console -nologo -noshadow $$(basename $$t) -xml=$(CURDIR)/TestResults/$$n.xml) || fail=1; \
	done; \
	cat $(CURDIR)/TestResults/*.xml | grep -o '<test-results [^>]*' | \
	  sed -E 's/.* total="([0-9]+)" errors="([0-9]+)" failures="([0-9]+)" not-run="([0-9]+)" inconclusive="([0-9]+)" ignored="([0-9]+)".*/\1 \2 \3 \6/' | \
	  awk '{t+=$$1; e+=$$2; f+=$$3; i+=$$4} END {printf "%d passed, %d failed, %d skipped\n", t-e-f, e+f, i}'; \
	exit $$fail

# The VixWin stand-in with its sample folder (stubs/VixWin/bin/Images) and settings, started as for alvador-data
# unless it runs on that folder already, then DraleNor on the current display.
RUNIMAGES = $(VIXWIN)/Images
run: printer
run: vixwin-link
	@if ! grep -qs $(RUNIMAGES) /proc/$$(cat $(VIXWIN)/VixWin.pid 2>/dev/null)/cmdline; then \
	  rm -rf $(RUNIMAGES); $(call start-vixwin,$(RUNIMAGES) stubs/VixWin/TestImages.csv); \
	fi
	cd DraleNor/bin/Debug/net48 && mono DraleNor.exe

# The controls library's example (under Xvfb when there is no display).
example-controls: build
	cd JalroTra.DS.DigeXam.Controls/example/bin && $(if $(DISPLAY),,xvfb-run -a -s "-screen 0 1280x1024x24") mono ControlsExample.exe

# The image library's example: IMAGE (default sample.jpg, written first from a test pattern) is
# processed into RESULT (default result.png) and both are shown (under Xvfb when there is no display).
example-imagelib: build
	cd JalroTra.DS.DigeXam.EXamImageLib/example/bin && $(if $(DISPLAY),,xvfb-run -a -s "-screen 0 1280x1024x24") mono ImageLibExample.exe $(or $(IMAGE),sample.jpg) $(or $(RESULT),result.png)
