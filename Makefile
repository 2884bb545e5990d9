# make test: builds the program, the stand-ins and the tests, and runs the tests under Xvfb.
# make run: builds what is missing and starts the program on the stand-ins.
STUBS = $(CURDIR)/stubs/Desktop/bin/Debug/net48
RUNNER = $(HOME)/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
XVFB = xvfb-run -a -s "-screen 0 1920x1080x24"

test:
	dotnet build tests/Tabs4MDI.Tests.csproj
	LD_LIBRARY_PATH=$(STUBS) $(XVFB) mono $(RUNNER) tests/bin/Debug/net48/Tabs4MDI.Tests.dll -parallel none -noshadow

run:
	dotnet build src/Tabs4MDI.csproj && dotnet build stubs/Desktop/Desktop.csproj
	LD_LIBRARY_PATH=$(STUBS) $(if $(DISPLAY),,$(XVFB)) mono $(STUBS)/Desktop.exe src/bin/Debug/net48/Tabs4MDI.exe

.PHONY: test run
