# Builds the site into src/bin, makes its database when missing, serves it, runs the tests.
PORT ?= 8080
SOURCES := $(shell find src stubs -name '*.cs')

all: src/bin/DirectoryService.dll src/DirectoryServices.mdb

src/bin/DirectoryService.dll: $(SOURCES)
	mkdir -p src/bin
	mcs -nologo -nowarn:618,612,168,219,436,114,108 -target:library -out:$@ -r:System.Web.dll -r:System.Web.Services.dll -r:System.Data.dll \
		-r:System.Configuration.dll -r:System.Xml.dll -r:Mono.Data.Sqlite.dll -recurse:'src/*.cs' -recurse:'stubs/*.cs'

src/DirectoryServices.mdb: src/DirectoryServices.sql
	[ -f $@ ] || sqlite3 $@ < $<

start: all
	./serve $(CURDIR)/src $(PORT)

test: all
	dotnet test tests

.PHONY: all start test
