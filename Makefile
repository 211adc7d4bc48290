# Builds the control stand-in and the page into src/bin/, serves the page through nginx and fastcgi-mono-server4, and runs the tests.
PORT ?= 8080
FASTCGI_PORT ?= 9000
REFERENCES = -r:System.Web -r:System.Drawing

all: src/bin/DatabarServerControl.dll src/bin/DatabarStreamCS.dll

src/bin/DatabarServerControl.dll: stubs/*.cs
	mkdir -p src/bin
	mcs -target:library $(REFERENCES) -out:$@ stubs/*.cs

src/bin/DatabarStreamCS.dll: src/*.cs src/bin/DatabarServerControl.dll
	mcs -target:library $(REFERENCES) -r:src/bin/DatabarServerControl.dll -out:$@ src/*.cs

# Ctrl-C stops both servers
run: all
	mkdir -p src/bin/nginx/temp
	sed 's/127.0.0.1:8080;/127.0.0.1:$(PORT);/; s/127.0.0.1:9000;/127.0.0.1:$(FASTCGI_PORT);/' nginx.conf > src/bin/nginx/nginx.conf
	fastcgi-mono-server4 /applications=/:src /socket=tcp:127.0.0.1:$(FASTCGI_PORT) & trap 'kill $$!' EXIT; nginx -e stderr -p src/bin/nginx/ -c nginx.conf

test: all
	bash tests/run.sh

.PHONY: all run test
